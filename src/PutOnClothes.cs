/*
 * Applies the saved skin of the chosen character to this object's first child skinned mesh as soon
 * as it wakes. The chosen character picks one of five material lists, and that character's stored
 * skin number indexes into it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PutOnClothes : MonoBehaviour
{
	private SkinnedMeshRenderer meshRenderer;

	[Header("Skins")]
	public List<Material> skinsGreenBoy=new List<Material>();
	public List<Material> skinsLilWayne=new List<Material>();
	public List<Material> skinsGirlBlack=new List<Material>();
	public List<Material> skinsGirlDread=new List<Material>();
	public List<Material> skinsChen=new List<Material>();


	/// <summary>
	/// The renderer must be found before the first call to ActiveSkin, which writes to it directly.
	/// </summary>
	void Awake()
	{
		meshRenderer=GetComponentInChildren<SkinnedMeshRenderer>();
		ActiveSkin();
	}
   
	/// <summary>
	/// Reads "ChosenCharacter" (default 0) and then "Skin_Character" plus that number. For example,
	/// character 2 with "Skin_Character2" = 1 gets skinsGirlBlack[1]. A character outside 0–4
	/// leaves the material unchanged.
	/// </summary>
	public void ActiveSkin()
	{
		switch(PlayerPrefsHelper.GetInt("ChosenCharacter", 0))
		{
			case 0:
				meshRenderer.material=skinsGreenBoy[PlayerPrefsHelper.GetInt("Skin_Character"+PlayerPrefsHelper.GetInt("ChosenCharacter", 0), 0)];
				break;
				case 1:
				meshRenderer.material=skinsLilWayne[PlayerPrefsHelper.GetInt("Skin_Character"+PlayerPrefsHelper.GetInt("ChosenCharacter", 0), 0)];
				break;
				case 2:
				meshRenderer.material=skinsGirlBlack[PlayerPrefsHelper.GetInt("Skin_Character"+PlayerPrefsHelper.GetInt("ChosenCharacter", 0), 0)];
				break;
				case 3:
				meshRenderer.material=skinsGirlDread[PlayerPrefsHelper.GetInt("Skin_Character"+PlayerPrefsHelper.GetInt("ChosenCharacter", 0), 0)];
				break;
				case 4:
				meshRenderer.material=skinsChen[PlayerPrefsHelper.GetInt("Skin_Character"+PlayerPrefsHelper.GetInt("ChosenCharacter", 0), 0)];
				break;
		}
	}
}
