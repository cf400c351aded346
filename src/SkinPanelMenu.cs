/*
 * Lets the player pick skin materials for five menu characters, with character index 0 to 4
 * choosing the matching material and sprite lists. Each enable schedules StartInit, which
 * reapplies stored skins, shows the chosen character, gathers the child SkinButtonMenu buttons and
 * calls RefreshPanel. RefreshPanel swaps in that character's button sprites and sets tints and
 * lockers from stored ownership flags. It also runs when CharacterChange reports a character or a
 * purchase succeeds. ActiveSkin puts a material on the current character's mesh and stores the
 * index per character.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkinPanelMenu : MonoBehaviour {

	private SkinnedMeshRenderer meshRenderer;
	private int currentPlayer;

	[Header("CharacterChange Class")]
	public CharacterChange changePanel;

	private SkinButtonMenu[] buttons;

	public Color blockerColor;

	[Header("Skins")]
	public List<Material> skinsGreenBoy = new List<Material>();
	public List<Material> skinsLilWayne = new List<Material>();
	public List<Material> skinsGirlBlack = new List<Material>();
	public List<Material> skinsGirlDread = new List<Material>();
	public List<Material> skinsChen = new List<Material>();

	[Header("Skin Buttons Sprite")]
	public List<Sprite> skinsGreenBoySprite = new List<Sprite>();
	public List<Sprite> skinsLilWayneSprite = new List<Sprite>();
	public List<Sprite> skinsGirlBlackSprite = new List<Sprite>();
	public List<Sprite> skinsGirlDreadSprite = new List<Sprite>();
	public List<Sprite> skinsChenSprite = new List<Sprite>();
	public List<Sprite> currentSprite = new List<Sprite>();

	void Awake()
	{
		// Subscribed in Awake and released in OnDestroy, so the panel still gets character and
		// purchase events while disabled.
		Subscribe();

		// Builds whose payment parameter is "pro" mark skins as bought at start.
		if (AMConfigsParser.AMBuildParamsInside.payment == "pro")
		{
			PlayerPrefsHelper.SetInt("Skins_Bought", 1);
		}
	}

	void Start(){

	}

	void OnEnable(){

		// StartInit runs half a second after each enable. The buttons array and meshRenderer are
		// first filled there.
		Invoke ("StartInit", 0.5f);

	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	void Subscribe()
	{
		CharacterChange.NewCharacterCheck += RefreshPanel;
		CustomeIAP.SuccessPurchase += UpdateAfterIAP;
	}

	void UnSubscribe()
	{
		CharacterChange.NewCharacterCheck -= RefreshPanel;
		CustomeIAP.SuccessPurchase -= UpdateAfterIAP;
	}

	void StartInit(){

		// When skins are bought, each character gets its stored skin back: currentPlayer and
		// meshRenderer are pointed at it before ActiveSkin, which also writes the index back.
		for (int i = 0; i < changePanel.players.Count; i++) {
			if (PlayerPrefsHelper.GetInt ("Skins_Bought") == 1) {

				meshRenderer = changePanel.players[i].GetComponentInChildren<SkinnedMeshRenderer>();
				currentPlayer = i;
				ActiveSkin (PlayerPrefsHelper.GetInt ("Skin_Character" + i));
			}
		}

		// After the loop, currentPlayer is reset to the chosen character.
		currentPlayer = PlayerPrefsHelper.GetInt ("ChosenCharacter");

		changePanel.players[currentPlayer].SetActive (true);

		meshRenderer = changePanel.players[currentPlayer].GetComponentInChildren<SkinnedMeshRenderer>();
		buttons = GetComponentsInChildren<SkinButtonMenu> ();

		RefreshPanel (currentPlayer);
	}

	public void ButtonActiveSkin(int index){

		// A skin is applied only when both the current character and skins are bought; any other
		// case plays the fail sound.
		if (PlayerPrefsHelper.GetInt ("Character" + currentPlayer + "Bought") == 1) {
			Analytics.Menu_Choose_Character("ColorSwitch");
			if (PlayerPrefsHelper.GetInt ("Skins_Bought") == 1) {

				if (SoundPlayer.Instance) {
					SoundPlayer.Instance.PlayClick();
				}
				ActiveSkin (index);
			} else {
				if (SoundPlayer.Instance) {
					SoundPlayer.Instance.PlayFail();
				}
			}
		} else {
			Analytics.Menu_Choose_Character("ColorSwitchLock");
			if (SoundPlayer.Instance) {
				SoundPlayer.Instance.PlayFail();
			}
		}
	}

	private void SkinNotBought()
	{
		// The purchase is requested only when the internet check succeeds; otherwise the
		// no-internet panel opens.
		InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
	}

	private void CallPurchase()
	{
		CustomeIAP.instance.BuyRequest(9, false, "skins");
	}

	private void CallNoInternet()
	{
		PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
	}

	public void ActiveSkin(int _skin){

		// Example: currentPlayer 2 with _skin 1 sets skinsGirlBlack[1] and stores 1 under
		// "Skin_Character2". Any other character index leaves the material unchanged but still
		// stores the index.
		switch (currentPlayer) {

		case 0:

			meshRenderer.material = skinsGreenBoy [_skin];

			break;

		case 1:

			meshRenderer.material = skinsLilWayne [_skin];

			break;

		case 2:

			meshRenderer.material = skinsGirlBlack [_skin];

			break;

		case 3:

			meshRenderer.material = skinsGirlDread [_skin];

			break;

        case 4:
            
            meshRenderer.material = skinsChen[_skin];

            break;
		}

		PlayerPrefsHelper.SetInt ("Skin_Character" + currentPlayer, _skin);

	}

	void RefreshPanel(int index){

		currentPlayer = index;

		meshRenderer = changePanel.players[currentPlayer].GetComponentInChildren<SkinnedMeshRenderer>();

		switch (currentPlayer) {

		case 0:

			currentSprite = skinsGreenBoySprite;

			break;

		case 1:

			currentSprite = skinsLilWayneSprite;

			break;

		case 2:

			currentSprite = skinsGirlBlackSprite;

			break;

		case 3:

			currentSprite = skinsGirlDreadSprite;

			break;

		case 4:

			currentSprite = skinsChenSprite;
				
			break;

		}

		// Each button takes the sprite at its own index, so currentSprite needs at least as many
		// entries as there are buttons. With skins bought, an owned character's buttons are white
		// and another's are tinted, and no locker shows. Without skins, only button 0 is unlocked,
		// white if the character is owned, and the rest are tinted and locked.
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].icon.sprite = currentSprite[i];
			if (PlayerPrefsHelper.GetInt("Skins_Bought") == 1)
			{
				if (PlayerPrefsHelper.GetInt ("Character" + currentPlayer + "Bought") == 1)
				{
					buttons[i].icon.color = Color.white;
					buttons[i].locker.SetActive(false);
				}
				else
				{
					buttons[i].icon.color = blockerColor;
					buttons[i].locker.SetActive(false);
				}
			}
			else
			{
				if(PlayerPrefsHelper.GetInt ("Character" + currentPlayer + "Bought") == 1)
				{
					if(i == 0)
					{
						buttons[i].icon.color = Color.white;
						buttons[i].locker.SetActive(false);
					}
					else
					{
						buttons[i].icon.color = blockerColor;
						buttons[i].locker.SetActive(true);
					}
				}
				else
				{
					if(i == 0)
					{
						buttons[i].icon.color = blockerColor;
						buttons[i].locker.SetActive(false);
					}
					else
					{
						buttons[i].icon.color = blockerColor;
						buttons[i].locker.SetActive(true);
					}
				}
			}
		}

	}

	private void UpdateAfterIAP(int id,bool nonconsumable)
	{
		// Any successful purchase redraws the panel for the current character; id and
		// nonconsumable are not checked.
		RefreshPanel(currentPlayer);
	}

}
