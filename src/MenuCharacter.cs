/*
 * Highlights one character model: each instance takes its index from its parent's name and swaps
 * the mesh material between the active and inactive ones when MenuModeElement.ChangeCharacter
 * fires with that index.
 */
using UnityEngine;

public class MenuCharacter : MonoBehaviour
{
	public GameObject meshGameobject;
	private SkinnedMeshRenderer meshRenderer;

	[Space]
	public Material activeMaterial;
	public Material notactiveMaterial;

	private int Index;

	[Space]
	public Light[] light;

	#region INITS
	void Awake()
	{
		Init();
	}

	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		MenuModeElement.ChangeCharacter += CharacterActivation;
	}

	void UnSubscribe()
	{
		MenuModeElement.ChangeCharacter -= CharacterActivation;
	}

	void Init()
	{
		// The parent's name must parse as an integer, for example "2" gives Index 2; otherwise
		// int.Parse throws and initialisation stops before the material is set.
		Index = int.Parse(transform.parent.name);

		meshRenderer = meshGameobject.GetComponent<SkinnedMeshRenderer>();

		MaterialSetActive(false);
	}
	#endregion INITS

	/// <summary>
	/// Events for other indices are ignored, so every model can subscribe to the same event.
	/// </summary>
	void CharacterActivation(bool _setactive, int _index)
	{
		if (_index == Index)
		{
			MaterialSetActive(_setactive);
		}
	}

	void LightSetActive(bool _active)
	{
		foreach (var lamp in light)
		{
			lamp.enabled = _active;
		}
	}

	void MaterialSetActive(bool _active)
	{
		if (_active)
		{
			meshRenderer.material = activeMaterial;
		}
		else
		{
			meshRenderer.material = notactiveMaterial;
		}
	}
}
