/*
 * Shows the end-of-level result screen. OnShow reads the current location, stage and level from
 * GameStats. Win or Lose then updates stars, respect, profile experience, unlocks and the tryGame
 * counter, and starts realtime coroutines and LeanTween tweens that animate the labels. The menu,
 * next-level and restart buttons each pass a CanBeggarShow check, move the selection with
 * TestChoice where needed, and reload through LoadLevel. Rewarded-ad callbacks add the stored
 * addExpValue and addRespectValue a second time. OnHide clears those values and the parser's win
 * and star state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : BasePanel
{
    /// <summary>
    /// Snapshots handed to AudioManager.ApplySnapShot, winMusic by Win and loseMusic by Lose.
    /// </summary>
    public MusicID winMusic;
    public MusicID loseMusic;
    public RespectPanelInfo respectPanelInfo = null;
    public ResultCommonPanel resultCommonPanel = null;
    public ResultCountPanel doublePanel = null;
    public NewLevelPanel newLevelPanel = null;


    /// <summary>
    /// Amounts granted by the last Win or Lose. The rewarded-ad handlers add the same amounts
    /// again, and OnHide resets both to zero.
    /// </summary>
    int addRespectValue;
    int addExpValue;

    /// <summary>
    /// Captured in OnShow before Win or Lose runs. TestChoice, the analytics checks and the unlock
    /// logic all index the parser's location data with them.
    /// </summary>
    int currentLocation, currentStage, currentLevel;


    public void Close()
    {
        PanelManager.instance.ClosePanel(PanelID.ResultScreen);
    }

    /// <summary>
    /// While the panel is enabled, each ReviewInformationInAppEvent rechecks whether the VIP button
    /// should be hidden.
    /// </summary>
    private void OnEnable()
    {
        InAppHandler.ReviewInformationInAppEvent += DisableObject;
    }



    private void OnDisable()
    {
        InAppHandler.ReviewInformationInAppEvent -= DisableObject;
    }
    /// <summary>
    /// Order matters. The VIP check and respect label run first, and the location fields must be
    /// set before Win or Lose reads them. The plus animation is active only while gameInfo.paid is
    /// false.
    /// </summary>
    public override void OnShow()
    {
        DisableObject();
        base.OnShow();
        RespectReview();
        Subscribe();
        currentLocation = GameStats.GetLocation();
        currentStage = GameStats.GetStage(currentLocation);
        currentLevel = GameStats.GetLevel(currentLocation);

        int index = GameStats.GetCharacter();
        // GetCharacter is read a second time here rather than reusing index. Both reads give the
        // same character.
        int indexSkin = GameStats.GetSkin(GameStats.GetCharacter());
        newLevelPanel.character.sprite = GameInfoParser.instance.GetSkinIcon((Characters)index, (Skins)indexSkin);
        newLevelPanel.character.SetNativeSize();
        if (GameInfoParser.instance.GetCurrentWin())
        {
            Win(GameInfoParser.instance.GetCurrentStar());
        }
        else
        {
            Lose();
        }
        respectPanelInfo.plusAnim.SetBool("Active", !GameInfoParser.instance.gameInfo.paid);

    }

    /// <summary>
    /// Waits delay seconds of unscaled time, then runs action if it is not null.
    /// </summary>
    IEnumerator CallAction(Action action, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (action != null)
            action();
    }

    /// <summary>
    /// Resets the per-result amounts and, when the parser instance exists, its win flag and star
    /// count. It also drops the respect event subscription made in OnShow.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        addRespectValue = 0;
        addExpValue = 0;
        if (GameInfoParser.instance != null)
        {
            GameInfoParser.instance.SetCurrentWin(false);
            GameInfoParser.instance.SetCurrentStar(0);
        }
        Unsubscribe();
    }
    /// <summary>
    /// The back action takes the same path as the Menu button, including its CanBeggarShow check.
    /// </summary>
    public override void Back()
    {
        base.Back();
        OpenMenuScreen();

    }

    /// <summary>
    /// Shows both the win and lose alerts whenever the parser says a skin or character can be
    /// bought. Win and Lose then override one of the two.
    /// </summary>
    private void RespectReview()
    {
        // The value is padded to 8 digits before RescpectTextFormat gets it, so 1234 becomes
        // "00001234". Values longer than 8 digits are not cut.
        string money = GameStats.GetRespect().ToString("00000000");
        respectPanelInfo.respectCount.text = GameStats.RescpectTextFormat(money);
        respectPanelInfo.alert.SetActive(false);
        resultCommonPanel.loseAlert.SetActive(GameInfoParser.instance.CanBoughtSkinOrCharacter());
        resultCommonPanel.winAlert.SetActive(GameInfoParser.instance.CanBoughtSkinOrCharacter());
    }

    /// <summary>
    /// Moves the saved selection one step forward, and only if the next entry is already available.
    /// It tries the next level in the same stage, else level 0 of the next stage when the star
    /// total covers its price, else the first stage of the next location under the same price
    /// check. At level index 2 of a stage with 3 modes, the last index is 2, so it tries the next
    /// stage. At the last level of the last location nothing changes.
    /// </summary>
    private void TestChoice()
    {
        if (currentLevel < GameInfoParser.instance.GetLocation()[currentLocation].stageInfo[currentStage].modeInfo.Count - 1)
        {
            if (GameStats.GetAvailableLevel(currentLocation, currentStage, currentLevel + 1))
            {
                GameStats.SetSelectLevel(currentLocation, currentLevel + 1);
                GameStats.SetLevel(currentLocation, currentLevel + 1);
            }
        }
        else
        {
            if (currentStage < GameInfoParser.instance.GetLocation()[currentLocation].stageInfo.Count - 1)
            {
                if (GameInfoParser.instance.GetStageStarPrice(currentLocation, currentStage + 1) <= GameInfoParser.instance.GetStar())
                {
                    if (GameStats.GetAvailableLevel(currentLocation, currentStage + 1, 0))
                    {
                        GameStats.SetSelectLevel(currentLocation, 0);
                        GameStats.SetLevel(currentLocation, 0);
                        GameStats.SetSelectStage(currentLocation, currentStage + 1);
                        GameStats.SetStage(currentLocation, currentStage + 1);
                    }
                }
            }
            else
            {
                if (currentLocation < GameInfoParser.instance.GetLocation().Count - 1)
                {
                    if (GameInfoParser.instance.GetStageStarPrice(currentLocation + 1, 0) <= GameInfoParser.instance.GetStar())
                    {
                        if (GameStats.GetAvailableLevel(currentLocation + 1, 0, 0))
                        {
                            GameStats.SetSelectLevel(currentLocation + 1, 0);
                            GameStats.SetSelectStage(currentLocation + 1, 0);
                            GameStats.SetLevel(currentLocation + 1, 0);
                            GameStats.SetStage(currentLocation + 1, 0);
                            GameStats.SetLocation(currentLocation + 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs TestChoice before LoadLevel so the loaded level is the advanced selection. Location,
    /// stage and level all zero counts as the tutorial for analytics.
    /// </summary>
    private void Menu()
    {
        TestChoice();
        if (currentLocation == 0 && currentStage == 0 && currentLevel == 0)
        {
            Analytics.TutorialEndButton("menu");
        }
        else
        {
            Analytics.Level_End_Button("menu");
        }
        GameStats.inMenu = true;
    }

    /// <summary>
    /// inMenu is true only when the finished level was the last of its stage, e.g. level index 4 in
    /// a stage of 5 modes.
    /// </summary>
    private void NextLevel()
    {
        TestChoice();
        if (currentLocation == 0 && currentStage == 0 && currentLevel == 0)
        {
            Analytics.TutorialEndButton("next_level");
        }
        else
        {
            Analytics.Level_End_Button("next_level");
        }
        GameStats.inMenu = (currentLevel == GameInfoParser.instance.GetLocation()[currentLocation].stageInfo[currentStage].modeInfo.Count - 1);
    }

    /// <summary>
    /// Restart leaves the selection untouched, so LoadLevel reloads the same level with inMenu
    /// false.
    /// </summary>
    private void RestartLevel()
    {
        if (currentLocation == 0 && currentStage == 0 && currentLevel == 0)
        {
            Analytics.TutorialEndButton("restart");
        }
        else
        {
            Analytics.Level_End_Button("restart");
        }
        GameStats.inMenu = false;
    }


    /// <summary>
    /// Restores Time.timeScale to 1 before closing this panel and opening the loading screen with
    /// fullLoading off.
    /// </summary>
    private void LoadLevel()
    {
        Time.timeScale = 1;
        Close();
        GameStats.fullLoading = false;
        PanelManager.instance.OpenPanel(PanelID.LoadingScreen);
    }

    /// <summary>
    /// When CanBeggarShow returns true, the balancer offer opens instead and the player stays on
    /// this screen.
    /// </summary>
    public void OpenMenuScreen()  ///Кнопка "Menu"
    {
        PlayTap();
        if (!GenericSingletonClass<AdsManager>.Instance.CanBeggarShow())
        {
            GameStats.tryCharacterActive = false;
            Menu();
            LoadLevel();
        }
        else
        {
            GenericSingletonClass<BalancerManager>.Instance.OpenOffer();
        }
    }
    /// <summary>
    /// The try-character branch needs tryGame to equal currentNumberOfGame exactly, a not-bought
    /// character to exist, and GetBoughtWithShowTryCharacter to be false. It then advances the
    /// selection and opens TryCharacterScreen on top without loading. Otherwise it follows the same
    /// CanBeggarShow check as the menu button.
    /// </summary>
    public void ResumeGame()  ///Кнопка "Next Level"
    {
        PlayTap();
        if (GameStats.tryGame == GenericSingletonClass<BalancerManager>.Instance.currentNumberOfGame() && GameInfoParser.instance.nextNotBoughtCharacter() > 0 && !GameStats.GetBoughtWithShowTryCharacter())
        {
            NextLevel();
            PanelManager.instance.OpenCooperativePanel(PanelID.TryCharacterScreen);
        }
        else
        {
            if (!GenericSingletonClass<AdsManager>.Instance.CanBeggarShow())
            {
                NextLevel();
                GameStats.tryCharacterActive = false;
                LoadLevel();
            }
            else
            {
                GenericSingletonClass<BalancerManager>.Instance.OpenOffer();
            }
        }
    }

    /// <summary>
    /// On the way out, tryCharacterActive is cleared before the same level reloads.
    /// </summary>
    public void RestartGame()
    {
        PlayTap();
        if (!GenericSingletonClass<AdsManager>.Instance.CanBeggarShow())
        {
            GameStats.tryCharacterActive = false;
            RestartLevel();
            LoadLevel();
        }
        else
        {
            GenericSingletonClass<BalancerManager>.Instance.OpenOffer();
        }
    }



    public void OpenSettingsScreen()
    {
        PlayTap();
        PanelManager.instance.OpenCooperativePanel(PanelID.SettingsScreen);
    }

    /// <summary>
    /// Paired with Unsubscribe in OnHide, so respect events update this panel only while it is
    /// shown.
    /// </summary>
    private void Subscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent += RespectEvent;
    }
    private void Unsubscribe()
    {
        RespectInAppHandler.ReviewRespectInformationEvent -= RespectEvent;
    }    

    /// <summary>
    /// Positive amounts get a leading plus, while zero or negative ones print as they are, e.g. -5
    /// shows "-5". The label then animates and the total is re-read.
    /// </summary>
    private void RespectEvent(int money)
    {
        if(money > 0)
        {
            respectPanelInfo.bonusRespectCount.text = "+" + money;
        }
        else
        {
            respectPanelInfo.bonusRespectCount.text = string.Empty + money;
        }
        respectPanelInfo.anim.SetTrigger("Active");
        RespectReview();
    }

    /// <summary>
    /// Waits in unscaled time, so the delay holds even when Time.timeScale changes. A delay of 0
    /// still defers the change at least until the next frame.
    /// </summary>
    IEnumerator DelayToChangeStateButtons(GameObject[] buttons, bool state, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].SetActive(state);
    }



    private void Win(int star)
    {

        if (AudioManager.Instance)
        {
            AudioManager.Instance.ApplySnapShot(winMusic);
        }

        // Stars for a level only ever rise: replaying with fewer stars keeps the better record.
        if (GameStats.GetStarForLevel(currentLocation, currentStage, currentLevel) < star)
            GameStats.SetStarForLevel(currentLocation, currentStage, currentLevel, star);

        resultCommonPanel.resultName.text = Localizator.Localize("[Completed]");
        resultCommonPanel.resultName.color = resultCommonPanel.winColor;

        // Win buttons appear after 2 seconds of real time, while lose buttons are hidden at once.
        StartCoroutine(DelayToChangeStateButtons(resultCommonPanel.winButton, true, 2));
        resultCommonPanel.winAlert.SetActive(GameInfoParser.instance.CanBoughtSkinOrCharacter());
        StartCoroutine(DelayToChangeStateButtons(resultCommonPanel.loseButton, false, 0));
        resultCommonPanel.loseAlert.SetActive(false);

        // The double-reward button is offered only when gameInfo.paid is false and a rewarded ad
        // is ready. A missing reference skips this.
        if (doublePanel.doubleRewardButton)
        {
            if (!GameInfoParser.instance.gameInfo.paid)
                doublePanel.doubleRewardButton.SetActive(GenericSingletonClass<AdsManager>.Instance.IsRewardReady());
            else
                doublePanel.doubleRewardButton.SetActive(false);
        }

        // All stars are hidden first, then the first min(count, star) are lit. With 3 star
        // objects, star 5 lights all three and star 0 lights none.
        for (int i = 0; i < resultCommonPanel.starObj.Length; i++)
        {
            resultCommonPanel.starObj[i].SetActive(false);
        }
        if (star > 0)
        {
            for (int i = 0; i < Mathf.Min(resultCommonPanel.starObj.Length, star); i++)
            {
                resultCommonPanel.starObj[i].SetActive(true);
            }
        }


        // Respect is added to the saved total straight away; bonusEffect only animates the label
        // from 0 up to the amount.
        addRespectValue = GameInfoParser.instance.GetModeRespect(currentLocation, currentStage, currentLevel, star);

        GameStats.SetRespect(GameStats.GetRespect() + addRespectValue);
        GameStats.RespectReview(addRespectValue);
        StartCoroutine(bonusEffect(doublePanel.Respectbonus, 0, addRespectValue, 0.01f));

        // NewLevelAnimation must run before the experience is saved, since it reads the old total
        // to build its tweens. At most one level is gained per result: with a threshold of 100, 90
        // plus 30 gives 120, which leaves 20 on the next level and grants one skill point.
        addExpValue = GenericSingletonClass<BalancerManager>.Instance.GainExperience(GameStats.GetProfileLevel());
        NewLevelAnimation();
        GameStats.SetProfileExp(GameStats.GetProfileExp() + addExpValue);
        if (GameStats.GetProfileExp() >= GenericSingletonClass<BalancerManager>.Instance.TotalExperience(GameStats.GetProfileLevel()))
        {
            GameStats.SetProfileExp(GameStats.GetProfileExp() - GenericSingletonClass<BalancerManager>.Instance.TotalExperience(GameStats.GetProfileLevel()));
            GameStats.SetProfileLevel(GameStats.GetProfileLevel() + 1);
            GameStats.SetSkillPoint(GameStats.GetSkillPoint() + 1);
        }
        StartCoroutine(bonusEffect(doublePanel.XPbonus, 0, addExpValue, 0.01f));


        // Unlocks the next entry along the same path TestChoice later follows. A stage is marked
        // bought only when the star total already covers its price; otherwise nothing past the
        // stage boundary is unlocked.
        if (currentLevel < GameInfoParser.instance.GetLocation()[currentLocation].stageInfo[currentStage].modeInfo.Count - 1)
        {
            GameStats.SetAvailableLevel(currentLocation, currentStage, currentLevel + 1, true);
        }
        else
        {
            if (currentStage < GameInfoParser.instance.GetLocation()[currentLocation].stageInfo.Count - 1)
            {
                if (GameInfoParser.instance.GetStageStarPrice(currentLocation, currentStage + 1) <= GameInfoParser.instance.GetStar())
                {
                    GameStats.SetBoughtStage(currentLocation, currentStage + 1, true);
                    GameStats.SetAvailableLevel(currentLocation, currentStage + 1, 0, true);
                }
            }
            else
            {
                if (currentLocation < GameInfoParser.instance.GetLocation().Count - 1)
                {
                    if (GameInfoParser.instance.GetStageStarPrice(currentLocation + 1, 0) <= GameInfoParser.instance.GetStar())
                    {
                        GameStats.SetBoughtStage(currentLocation + 1, 0, true);
                        GameStats.SetAvailableLevel(currentLocation + 1, 0, 0, true);
                    }
                }
            }
        }
        // tryGame counts finished results but stops at currentNumberOfGame + 1. With 3, it goes 1,
        // 2, 3, 4, 4.
        GameStats.tryGame = Mathf.Clamp(GameStats.tryGame + 1, 0, GenericSingletonClass<BalancerManager>.Instance.currentNumberOfGame() + 1);
        CallBoughtCharacter();
    }

    /// <summary>
    /// Fires only once the counter has passed currentNumberOfGame, which the clamp makes equal to
    /// currentNumberOfGame + 1.
    /// </summary>
    private void CallBoughtCharacter()
    {
        if (GameStats.tryGame > GenericSingletonClass<BalancerManager>.Instance.currentNumberOfGame() && GameInfoParser.instance.nextNotBoughtCharacter() > 0 && !GameStats.GetBoughtWithShowTryCharacter())
        {
            PanelManager.instance.OpenCooperativePanel(PanelID.TryCharacterScreen);
        }
    }


    /// <summary>
    /// A loss lights no stars, sets the respect label to "0" without a plus, and shows the lose
    /// buttons after 2 seconds.
    /// </summary>
    private void Lose()
    {

        if (AudioManager.Instance)
        {
            AudioManager.Instance.ApplySnapShot(loseMusic);
        }
        resultCommonPanel.resultName.text = Localizator.Localize("[Failed]");
        resultCommonPanel.resultName.color = resultCommonPanel.loseColor;

        StartCoroutine(DelayToChangeStateButtons(resultCommonPanel.winButton, false, 0));
        resultCommonPanel.winAlert.SetActive(false);
        StartCoroutine(DelayToChangeStateButtons(resultCommonPanel.loseButton, true, 2));
        resultCommonPanel.loseAlert.SetActive(GameInfoParser.instance.CanBoughtSkinOrCharacter());

        if (doublePanel.doubleRewardButton)
        {
            if (!GameInfoParser.instance.gameInfo.paid)
                doublePanel.doubleRewardButton.SetActive(GenericSingletonClass<AdsManager>.Instance.IsRewardReady());
            else
                doublePanel.doubleRewardButton.SetActive(false);
        }
        for (int i = 0; i < resultCommonPanel.starObj.Length; i++)
        {
            resultCommonPanel.starObj[i].SetActive(false);
        }

        doublePanel.Respectbonus.text = "0";


        // A loss earns half the win experience, rounded, so 30 becomes 15. The same
        // single-level-up rule as Win applies and tryGame still advances. However, no unlock
        // happens and CallBoughtCharacter is not called.
        addExpValue = Mathf.RoundToInt(GenericSingletonClass<BalancerManager>.Instance.GainExperience(GameStats.GetProfileLevel()) / 2.0f);
        NewLevelAnimation();
        GameStats.SetProfileExp(GameStats.GetProfileExp() + addExpValue);
        if (GameStats.GetProfileExp() >= GenericSingletonClass<BalancerManager>.Instance.TotalExperience(GameStats.GetProfileLevel()))
        {
            GameStats.SetProfileExp(GameStats.GetProfileExp() - GenericSingletonClass<BalancerManager>.Instance.TotalExperience(GameStats.GetProfileLevel()));
            GameStats.SetProfileLevel(GameStats.GetProfileLevel() + 1);
            GameStats.SetSkillPoint(GameStats.GetSkillPoint() + 1);
        }
        StartCoroutine(bonusEffect(doublePanel.XPbonus, 0, addExpValue, 0.01f));
        GameStats.tryGame = Mathf.Clamp(GameStats.tryGame + 1, 0, GenericSingletonClass<BalancerManager>.Instance.currentNumberOfGame() + 1);
    }

    /// <summary>
    /// Counts the label from startValue to finishValue in Mathf.RoundToInt(1 / frequency) + 1
    /// steps, waiting frequency seconds of real time between them. With frequency 0.01 that is 101
    /// steps over about one second. Counting from 0 to 50, step 10 shows "+5" and step 100 shows
    /// "+50".
    /// </summary>
    IEnumerator bonusEffect(Text text, float startValue, float finishValue, float frequency)
    {
        for (int i = 0; i < Mathf.RoundToInt(1 / frequency) + 1; i++)
        {
            text.text = "+" + Mathf.RoundToInt(startValue + i * (finishValue - startValue) * frequency);
            yield return new WaitForSecondsRealtime(frequency);
        }
        yield return null;
    }

    /// <summary>
    /// Of the three ShowReward callbacks, only the second grants anything; the other two just hide
    /// the double-reward button.
    /// </summary>
    public void CallExpReward() //кнопка просмора видео на x2
    {
        PlayTap();
        GenericSingletonClass<AdsManager>.Instance.ShowReward(panelID.ToString(), () =>
        {
            CloseReward();
        },
        () => { SuccessExpReward(); },
        () =>
        {
            CloseReward();
        });
    }

    /// <summary>
    /// Checks the connection before showing the ad, and a failed check opens the no-internet panel.
    /// A completed ad doubles both experience and respect.
    /// </summary>
    public void CallReward()
    {
        PlayTap();        
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(SuccessToShowReward, InternetFail);
    }

    private void SuccessToShowReward()
    {
        GenericSingletonClass<AdsManager>.Instance.ShowReward(panelID.ToString(), () =>
        {
            CloseReward();
        },

     () => { SuccessReward(); },
     () =>
     {
         CloseReward();
     });
    }


    /// <summary>
    /// Builds the progress-bar tweens from the saved experience before the gain is stored. On a
    /// level-up, the bar fills to the top over one second after a one-second delay, then refills
    /// from 0 on the next level after two seconds. With threshold 100, 90 saved plus 30 gained
    /// tweens 0.9 to 1.0, then 0 to 20 over the next level's threshold. Without a level-up, one
    /// tween runs from the old total to the new one.
    /// </summary>
    void NewLevelAnimation()
    {
        int currentValue = GameStats.GetProfileExp();
        int newExp = GameStats.GetProfileExp();
        int level = GameStats.GetProfileLevel();

        if (currentValue + addExpValue >= GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level))
        {
            newExp = (currentValue + addExpValue) - GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level);
            newLevelPanel.anim.SetTrigger("Active");
            ChangeProgress((float)currentValue / (float)GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level));
            ChangeExp(new Vector2((float)currentValue, (float)GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level)));
            AudioManager.Instance.PlayLvlUp();
            ChangeLevel(level);
            ChangeValue(level, level + 1, currentValue, GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level), GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level), 1.0f, 1.0f);
            ChangeValue(level + 1, (level + 1), 0, newExp, GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level + 1), 1.0f, 2.0f);
        }
        else
        {
            newExp = currentValue + addExpValue;
            ChangeValue(level, level, currentValue, newExp, GenericSingletonClass<BalancerManager>.Instance.TotalExperience(level), 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Doubles both results, experience first, then respect.
    /// </summary>
    void SuccessReward()
    {
        SuccessExpReward();
        SuccessRespectReward();
    }

    /// <summary>
    /// Adds addExpValue a second time, with the same level-up rule as Win. It animates the label
    /// from the first amount up to twice it.
    /// </summary>
    void SuccessExpReward()
    {
        NewLevelAnimation();
        GameStats.SetProfileExp(GameStats.GetProfileExp() + addExpValue);
        if (GameStats.GetProfileExp() >= GenericSingletonClass<BalancerManager>.Instance.TotalExperience(GameStats.GetProfileLevel()))
        {
            GameStats.SetProfileExp(GameStats.GetProfileExp() - GenericSingletonClass<BalancerManager>.Instance.TotalExperience(GameStats.GetProfileLevel()));
            GameStats.SetProfileLevel(GameStats.GetProfileLevel() + 1);
            GameStats.SetSkillPoint(GameStats.GetSkillPoint() + 1);
        }
        StartCoroutine(bonusEffect(doublePanel.XPbonus, addExpValue, 2 * addExpValue, 0.01f));
        CloseReward();
    }

    /// <summary>
    /// Every ad outcome, success or not, hides the double-reward button; only Win or Lose turn it
    /// back on.
    /// </summary>
    void CloseReward()
    {
        if (doublePanel.doubleRewardButton)
        {
            doublePanel.doubleRewardButton.SetActive(false);
        }
    }

    /// <summary>
    /// Only the second callback grants respect; the other two hide the button.
    /// </summary>
    public void CallRespectReward()
    {
        PlayTap();
        GenericSingletonClass<AdsManager>.Instance.ShowReward(panelID.ToString(), () =>
        {
            CloseReward();
        },
        () =>
        {
            SuccessRespectReward();
        },
        () =>
        {
            CloseReward();
        });
    }

    /// <summary>
    /// Adds addRespectValue again and animates the label from that amount to twice it, e.g. 40
    /// counting up to 80.
    /// </summary>
    void SuccessRespectReward()
    {
        GameStats.SetRespect(GameStats.GetRespect() + addRespectValue);
        GameStats.RespectReview(addRespectValue);
        StartCoroutine(bonusEffect(doublePanel.Respectbonus, addRespectValue, 2 * addRespectValue, 0.01f));
        CloseReward();
    }


    /// <summary>
    /// Starts three tweens with the same duration and delay: the bar fraction, the "exp/max" text
    /// and the level number. Because the level text is floored, going from 4 to 5 it keeps showing
    /// 4 until the tween ends.
    /// </summary>
    void ChangeValue(int lastLevel, int newLevel, int currentExp, int newExp, int maxExp, float time, float delay)
    {
        LeanTween.value(gameObject, ChangeProgress, (float)currentExp / maxExp, (float)newExp / maxExp, time).setDelay(delay);
        LeanTween.value(gameObject, ChangeExp, new Vector2((float)currentExp, (float)maxExp), new Vector2((float)newExp, (float)maxExp), time).setDelay(delay);
        LeanTween.value(gameObject, ChangeLevel, (float)lastLevel, (float)newLevel, time).setDelay(delay);

    }

    void ChangeProgress(float value)
    {
        newLevelPanel.progress.value = value;
    }

    void ChangeExp(Vector2 value)
    {
        // The current value is rounded, while the maximum prints as a float, e.g. "45/100".
        newLevelPanel.expValue.text = Mathf.RoundToInt(value.x) + "/" + value.y;
    }

    void ChangeLevel(float value)
    {
        newLevelPanel.levelValue.text = Mathf.FloorToInt(value).ToString();
    }

    /// <summary>
    /// When gameInfo.paid is true, nothing happens. Otherwise the shop opens only once the store
    /// has initialized, else the no-internet panel opens; the analytics event is sent either way.
    /// </summary>
    public void OpenShopScreen()
    {
        if (!GameInfoParser.instance.gameInfo.paid)
        {
            PlayTap();
            if (GenericSingletonClass<StoreManager>.Instance.isInitialized)
            {
                ShopSuccess();
            }
            else
            {
                InternetFail();
            }
            Analytics.Open_Shop("ResultPanel");
        }
    }

    void ShopSuccess()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.ShopScreen);
    }
    void InternetFail()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    /// <summary>
    /// Purchase of VipID starts only after the connection check passes.
    /// </summary>
    public void BuyClick()
    {
        GenericSingletonClass<InternetManager>.Instance.InternetRequest(CallPurchase, InternetFail);
    }
    void CallPurchase()
    {
        Analytics.Menu_Offer();
         GenericSingletonClass<StoreManager>.Instance.Buy(GameStats.VipID, "Game");
    }

    /// <summary>
    /// Hides the VIP button once the VipID purchase count is above zero; nothing here turns it back
    /// on.
    /// </summary>
    void DisableObject()
    {
        if (GameStats.GetBoughtPurchase(GameStats.VipID) > 0)
        {
            doublePanel.vipButton.SetActive(false);
        }
    }
}

/// <summary>
/// Inspector-assigned references for the reward labels, the double-reward button and the VIP
/// button.
/// </summary>
[Serializable]
public class ResultCountPanel
{
    public Text XPbonus;
    public Text Respectbonus;
    public GameObject doubleRewardButton; ///Кнопка "Double Reward"
    public GameObject vipButton;
}

/// <summary>
/// starObj defaults to three slots, and Win lights at most as many as it holds.
/// </summary>
[Serializable]
public class ResultCommonPanel
{
    public Text resultName;
    public GameObject[] winButton;
    public GameObject[] loseButton;
    public GameObject[] starObj = new GameObject[3];
    public GameObject winAlert;
    public GameObject loseAlert;
    public Color winColor;
    public Color loseColor;
}

/// <summary>
/// Level-up display driven by NewLevelAnimation's tweens, plus the character icon set in OnShow.
/// </summary>
[Serializable]
public class NewLevelPanel
{
    public Slider progress;
    public Image character;
    public Text expValue;
    public Text levelValue;
    public Animator anim;
}
[Serializable]
public class MissionPanelInfo
{
    public Text name;
    public Text discription;
    public Text condition;
    public GameObject[] star;
    public GameObject playButton; ///Кнопка "Play"
}

[Serializable]
public class LevelBlockPanelInfo
{
    public Text name;
    public Text discription;
    public GameObject rewardButton;
}

[Serializable]
public class StagesPanelInfo
{
    public Text name;
    public Image icon;
    public Text stagesName;
    public Image stagesFillerStar;
    public StageInfoPool stageInfoPool;
    public GameObject playButton;
}
