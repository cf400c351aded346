/*
 * Lets the player browse, buy and equip skins for the browsed character. Per character,
 * GetSelectSkin is the skin being browsed and GetSkin the equipped one; Select changes the first
 * from the skin buttons, and MainAction buys or equips it with respect. After each change
 * CharacterReview redraws the preview, price, per-skin markers and the Buy, Select or Start label
 * from these values and the bought flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomizePanel : BasePanel
{
    [SerializeField]
    public RespectPanelInfo respectPanelInfo;
    [SerializeField]
    public SkinPanelInfo skinPanelInfo;
    [SerializeField]
    public List<SkinPanelInfos> skinPanelInfos = new List<SkinPanelInfos>();

    public override void OnShow()
    {
        base.OnShow();
        RespectReview();
        CharacterReview();
        Subscribe();
    }

    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();
    }

    public void OpenCharacterScreen()
    {
        PanelManager.instance.OpenPanel(PanelID.CharacterScreen);
    }

    private void RespectReview()
    {
        string respectString = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respectString);
        respectPanelInfo.alert.SetActive(false);
    }

    private void CharacterReview()
    {
        int character = GameStats.GetSelectCharacter();
        int skin = GameStats.GetSelectSkin(GameStats.GetSelectCharacter());

        skinPanelInfo.character.sprite = GameInfoParser.instance.GetSkinIcon((Characters)character, (Skins)skin);
        // The icon is set to its native size, then scaled to defaultWidth keeping its aspect: a
        // 320 by 480 sprite with width 640 becomes 640 by 960.
        skinPanelInfo.character.SetNativeSize();
        Vector2 currentSizeDelta = skinPanelInfo.character.gameObject.GetComponent<RectTransform>().sizeDelta;
        skinPanelInfo.character.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(skinPanelInfo.defaultWidth, currentSizeDelta.y * skinPanelInfo.defaultWidth / currentSizeDelta.x);

        if (!GameStats.GetBoughtSkin(character, skin))
        {
            skinPanelInfo.price.text = GameInfoParser.instance.GetSkinStringPrice((Characters)character, (Skins)skin);
        }
        else
        {
            skinPanelInfo.price.text = string.Empty;
        }

        // List index i is taken as the skin index: selected marks the browsed skin, accept the
        // equipped one.
        for (int i = 0; i < skinPanelInfos.Count; i++)
        {
            skinPanelInfos[i].selected.SetActive(GameStats.GetSelectSkin(GameStats.GetSelectCharacter()) == i);
            skinPanelInfos[i].accept.SetActive(GameStats.GetSkin(GameStats.GetSelectCharacter()) == i);
        }

        if (GameStats.GetBoughtSkin(character, skin))
        {
            if (GameStats.GetSkin(character) == GameStats.GetSelectSkin(character))
            {
                skinPanelInfo.mainButtonText.text = "Start";
            }
            else
            {
                skinPanelInfo.mainButtonText.text = "Select";
            }
        }
        else
        {
            skinPanelInfo.mainButtonText.text = "Buy";
        }
    }

    private void Subscribe()
    {
        for (int i = 0; i < skinPanelInfos.Count; i++)
        {
            Sub(i);
        }
        // This must follow the loop, since each Sub call clears the main button's listeners; added
        // earlier, MainAction would be removed.
        skinPanelInfo.mainButton.onClick.AddListener(delegate { MainAction(); });
    }

    private void Sub(int val)
    {
        skinPanelInfos[val].button.onClick.AddListener(delegate { Select(val); });
        // Clears listeners added from code; Subscribe relies on this running before it adds
        // MainAction.
        skinPanelInfo.mainButton.onClick.RemoveAllListeners();
    }

    private void Unsubscribe()
    {
        for (int i = 0; i < skinPanelInfos.Count; i++)
        {
            Unsub(i);
        }
    }

    private void Unsub(int val)
    {
        // Only the skin buttons are cleared here, and only of listeners added from code; Inspector
        // listeners stay.
        skinPanelInfos[val].button.onClick.RemoveAllListeners();
    }

    private void Select(int value)
    {
        // Only the browsed skin changes; the equipped skin stays until MainAction.
        GameStats.SetSelectSkin(GameStats.GetSelectCharacter(), value);

        CharacterReview();
    }

    private void MainAction()
    {
        // Same three states as the button label: bought and equipped logs Start, bought only
        // equips, otherwise a purchase is tried.
        if (GameStats.GetBoughtSkin(GameStats.GetSelectCharacter(), GameStats.GetSelectSkin(GameStats.GetSelectCharacter())))
        {
            if (GameStats.GetSkin(GameStats.GetSelectCharacter()) == GameStats.GetSelectSkin(GameStats.GetSelectCharacter()))
            {
                Debug.Log("Start");
            }
            else
            {
                GameStats.SetSkin(GameStats.GetSelectCharacter(), GameStats.GetSelectSkin(GameStats.GetSelectCharacter()));
                CharacterReview();
            }
        }
        else
        {
            // With 1200 respect and a skin price of 500, respect falls to 700, the skin is marked
            // bought and equipped and the label shows "-500"; the price is read again after the
            // purchase, but for the same skin, so it is the same value. Short of the price only a
            // log line is written.
            if (GameStats.GetRespect() >= GameInfoParser.instance.GetSkinPrice((Characters)GameStats.GetSelectCharacter(), (Skins)GameStats.GetSelectSkin(GameStats.GetSelectCharacter())))
            {
                GameStats.SetRespect(GameStats.GetRespect() - GameInfoParser.instance.GetSkinPrice((Characters)GameStats.GetSelectCharacter(), (Skins)GameStats.GetSelectSkin(GameStats.GetSelectCharacter())));
                GameStats.SetBoughtSkin(GameStats.GetSelectCharacter(), GameStats.GetSelectSkin(GameStats.GetSelectCharacter()), true);
                GameStats.SetSkin(GameStats.GetSelectCharacter(), GameStats.GetSelectSkin(GameStats.GetSelectCharacter()));
                respectPanelInfo.bonusRespectCount.text = ("-" + GameInfoParser.instance.GetSkinPrice((Characters)GameStats.GetSelectCharacter(), (Skins)GameStats.GetSelectSkin(GameStats.GetSelectCharacter())));
                respectPanelInfo.anim.SetTrigger("Active");
                CharacterReview();
                RespectReview();
            }
            else
            {
                Debug.Log("NotMoney");
            }
        }
    }
}

[System.Serializable]
public class SkinPanelInfo
{
    public Image character;
    public UnityEngine.UI.Extensions.TextPic price;
    public Button mainButton;
    public Text mainButtonText;
    /// <summary>
    /// Width, in layout units, that the preview image is scaled to.
    /// </summary>
    public float defaultWidth = 640.0f;
}

[System.Serializable]
public class SkinPanelInfos
{
    public Button button;
    public GameObject accept;
    public GameObject selected;
}
