/*
 * Editor action that fits this transform to the parent BoxCollider. It scales it to the collider's
 * size, turns it 180° around Y and puts it at local Z of minus half the depth, so a depth of 4
 * gives Z -2.
 */
using UnityEngine;

public class BuildQuad : MonoBehaviour
{
	private BoxCollider _collider;
	private Transform _transform;
	private Vector3 rotateV3;
	private Vector3 positionNew;

	[ContextMenu("Build Quad")]
	public void Build()
	{
		this.rotateV3 = new Vector3(0f, 180f, 0f);
		this.positionNew = Vector3.zero;
		this._transform = base.transform;
		this._collider = base.GetComponentInParent<BoxCollider>();
		this._transform.localScale = this._collider.size;
		this._transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		// Rotate adds to the current rotation, and the rotation is reset on the line above so the
		// result is always exactly 180°.
		this._transform.Rotate(this.rotateV3);
		this.positionNew.z = -(this._collider.size.z * 0.5f);
		this._transform.localPosition = this.positionNew;
	}
}
