/*
 * Keeps a trigger volume following a target transform at a fixed offset and scale, and reports
 * whether a collider on the chosen layer is inside it, along with that collider's tag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Detector : MonoBehaviour
{
    public LayerMask layer;
    [SerializeField]
    private Transform target = null;
    [SerializeField]
    private bool local = false;
    [SerializeField]
    protected bool isCheck = false;
    [SerializeField]
    private Vector3 shift=new Vector3(0,0,0);
    [SerializeField]
    private Vector3 scale = new Vector3(0.1f, 1, 0.1f);

    public bool IsCheck
    {
        get
        {
            return isCheck;
        }
    }
    [SerializeField]
    protected string checkTag = string.Empty;
    public string CheckTag
    {
        get { return checkTag; }
    }
    /// <summary>
    /// Because the class runs in edit mode, this repositioning also happens in the editor; with no
    /// target, shift becomes the absolute position in world or local space.
    /// </summary>
    void Update()
    {
        if (target != null)
        {
            if (!local)
                transform.position = target.position + shift;
            else
                transform.localPosition = target.localPosition + shift;
        }
        else
        {
            if (!local)
                transform.position = shift;
            else
                transform.localPosition = shift;
        }
        transform.localScale = scale;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMaskToLayer(layer))
        {
            isCheck = true;
            checkTag = other.gameObject.tag;
        }
    }
    /// <summary>
    /// Returns the index of the highest set bit: a mask value of 256 shifts nine times, giving 9 -
    /// 1 = 8; a mask of 0 gives -1, which matches no layer.
    /// </summary>
    int LayerMaskToLayer(LayerMask layerMask)
    {
        int bitmask = 0;
        int val = layerMask.value;
        while (val > 0)
        {
            val = val >> 1;
            bitmask++;
        }
        return bitmask - 1;
    }
    /// <summary>
    /// OnTriggerStay sets the flag and tag again on each physics step while a matching collider
    /// remains inside.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMaskToLayer(layer))
        {
            isCheck = true;
            checkTag = other.gameObject.tag;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMaskToLayer(layer))
        {
            isCheck = false;
            checkTag = string.Empty;
        }

    }
}
