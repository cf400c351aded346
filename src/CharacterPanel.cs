/*
 * Lets the player browse characters, buy them with respect and equip them. Two values drive it:
 * GetCharacter is the equipped character and GetSelectCharacter the one being browsed, set through
 * SetPage. CharacterReview redraws the character entries and the detail area from these two and
 * the bought flags. MainAction acts on the same three states the main button label shows (Buy,
 * Select, Start), then redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPanel : BasePanel
{
    [SerializeField]
    public RespectPanelInfo respectPanelInfo;
    [SerializeField]
    public CharacterPanelInfo characterPanelInfo;
    [SerializeField]
    public GameObject dataPrefab;
    [SerializeField]
    public UnityEngine.UI.Extensions.HorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    public List<CharacterPanelInfos> charactersPanelInfos = new List<CharacterPanelInfos>();

    public override void OnShow()
    {
        base.OnShow();
        // The scroll view opens on the equipped character, not on the last browsed one.
        horizontalScrollSnap.GoToScreen(GameStats.GetCharacter());
        RespectReview();
        CharacterReview();
        Subscribe();
    }

    public override void OnHide()
    {
        base.OnHide();
        Unsubscribe();
    }

    public void OpenMenuScreen()
    {
        PanelManager.instance.OpenPanel(PanelID.MenuScreen);
    }

    public void OpenCustomizeScreen()
    {
        PanelManager.instance.OpenPanel(PanelID.CustomizeScreen);
    }

    private void RespectReview()
    {
        // Pads respect to at least eight digits, e.g. 1234 becomes "00001234"; larger values keep
        // all their digits.
        string respectString = GameStats.GetRespect().ToString("00000000");

        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(respectString);
        respectPanelInfo.alert.SetActive(false);
    }

    private void Subscribe()
    {
        // OnShow adds one runtime listener each time and OnHide clears it, so the two must
        // alternate; showing twice without hiding would run MainAction twice per click.
        characterPanelInfo.mainButton.onClick.AddListener(delegate { MainAction(); });
    }

    private void Unsubscribe()
    {
        // RemoveAllListeners drops only listeners added from code; any set in the Inspector stay.
        characterPanelInfo.mainButton.onClick.RemoveAllListeners();
    }

    private void CharacterReview()
    {
        // List index i is taken as the character index, cast to Characters, and that character's
        // equipped skin gives its icon.
        for (int i = 0; i < charactersPanelInfos.Count; i++)
        {
            charactersPanelInfos[i].character.sprite = GameInfoParser.instance.GetSkinIcon((Characters)i, (Skins)GameStats.GetSkin(i));
            charactersPanelInfos[i].characterAnim.SetBool("Active",GameStats.GetBoughtCharacter(i));
            if (!GameStats.GetBoughtCharacter(i))
            {
                charactersPanelInfos[i].price.text = GameInfoParser.instance.GetCharacterStringPrice(i);
            }
            else
            {
                charactersPanelInfos[i].price.text = string.Empty;
            }
        }

        characterPanelInfo.name.text = GameInfoParser.instance.GetCharacterName(GameStats.GetSelectCharacter());

        characterPanelInfo.characteristicName.text = "Data";

        // The customize entry appears only for a bought browsed character, and the selected mark
        // only when that character is also the equipped one.
        characterPanelInfo.customizeObject.SetActive(GameStats.GetBoughtCharacter(GameStats.GetSelectCharacter()));
        characterPanelInfo.selectedObject.SetActive(GameStats.GetBoughtCharacter(GameStats.GetCharacter()) && GameStats.GetCharacter() == GameStats.GetSelectCharacter());

        // Old bars are destroyed first so each redraw leaves exactly one bar per data entry.
        characterPanelInfo.dataInfoPool.DestroyAllBars();

        if (GameStats.GetBoughtCharacter(GameStats.GetSelectCharacter()))
        {
            if (GameStats.GetCharacter() == GameStats.GetSelectCharacter())
            {
                characterPanelInfo.mainButtonText.text = "Start";
            }
            else
            {
                characterPanelInfo.mainButtonText.text = "Select";
            }
        }
        else
        {
            characterPanelInfo.mainButtonText.text = "Buy";
        }



        for (int i = 0; i < GameInfoParser.instance.gameInfo.dataInfo.Count; i++)
        {
            characterPanelInfo.dataInfoPool.CreateBar(0, dataPrefab);
            characterPanelInfo.dataInfoPool.ShowInfoPanel(GameStats.GetSelectCharacter(), GameInfoParser.instance.gameInfo.dataInfo[i].type);
        }
    }

    private void MainAction()
    {
        // Branches match the label set in CharacterReview: bought and equipped is Start, bought
        // only is Select, otherwise Buy.
        if (GameStats.GetBoughtCharacter(GameStats.GetSelectCharacter()))
        {
            if (GameStats.GetCharacter() == GameStats.GetSelectCharacter())
            {
                Debug.Log("Start");
            }
            else
            {
                GameStats.SetCharacter(GameStats.GetSelectCharacter());
                CharacterReview();
            }
        }
        else
        {
            // Buys only when respect covers the price: with 5000 respect and a price of 3000,
            // respect drops to 2000, the character is marked bought and equipped, the label reads
            // "-3000" and the redraw shows Start. Short of the price, nothing changes.
            if (GameStats.GetRespect() >= GameInfoParser.instance.GetCharacterPrice(GameStats.GetSelectCharacter()))
            {
                GameStats.SetRespect(GameStats.GetRespect() - GameInfoParser.instance.GetCharacterPrice(GameStats.GetSelectCharacter()));
                GameStats.SetBoughtCharacter(GameStats.GetSelectCharacter(), true);
                GameStats.SetCharacter(GameStats.GetSelectCharacter());
                respectPanelInfo.bonusRespectCount.text = ("-" + GameInfoParser.instance.GetCharacterPrice(GameStats.GetSelectCharacter()));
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

    /// <summary>
    /// Makes the given page index the browsed character and redraws.
    /// </summary>
    public void SetPage(int value)
    {
        GameStats.SetSelectCharacter(value);
        CharacterReview();
    }
}

[System.Serializable]
public class CharacterPanelInfo
{
    public Text name;
    public Text characteristicName;
    public GameObject selectedObject;
    public GameObject customizeObject;
    public DataInfoPool dataInfoPool;
    public Button mainButton;
    public Text mainButtonText;
}

[System.Serializable]
public class CharacterPanelInfos
{
    public Image character;
    public Animator characterAnim;
    public Button button;
    public UnityEngine.UI.Extensions.TextPic price;
}
