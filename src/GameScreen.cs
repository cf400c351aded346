/*
 * Drives the loading screen between the menu and the game scenes; the serializable classes before
 * it only group Inspector references for other panels. On the first show of a run, OnShow restores
 * stage and level, migrates stored data and loads the Menu scene through Init. On later shows it
 * loads the Menu or a Game scene, chosen from GameStats.inMenu and the location. LoadingScene sets
 * GameStats.fullLoading and clears ModelManager.isInit, and OnFixedUpdate polls those together
 * with the open flag until the game screen opens, once per show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class TimerPanelInfo
{
    public GameObject timerPanel;
    public Animator timerAnimator;
    public Text timerText;
    public Text addTimerText;
}

[System.Serializable]
public class ScorePanelInfo
{
    public GameObject scorePanel;

    public Animator scoreAnimator;
    public Text scoreText;
    public Image scoreProgress;
    public Text multiplyScoreText;
    public Text[] addScoreText;

    public ComboPanelInfo comboTextInfo;
    public ComboPanelInfo scoreTextInfo;
}

[System.Serializable]
public class ComboPanelInfo
{
    public GameObject prefab;
    public ComboPool comboPool;
    public float time;
}

[System.Serializable]
public class CheckPointPanelInfo
{
    public GameObject checkPointPanel;

    public Image avatar;

    public Animator checkPointAnimator;
    public Text checkPointText;
    public Image checkPointProgress;
    public Text[] addCheckPointText;
}

[System.Serializable]
public class MiniMapPanelInfo
{
    public GameObject miniMap;
    public MiniMapPool miniMapPool;
    public GameObject targetPointPrefab;
    public GameObject enemyPointPrefab;
    public Transform character;
    public Text minDistance;

    public Sprite upCheckPoint;
    public Sprite bottomCheckPoint;
    public Sprite checkPoint;

    public float changeHeight = 3;
    public Vector2 rect = new Vector2(150, 90);
    public float coef = 0.1f;
}

[System.Serializable]
public class MiniMapGenerator
{
    public Transform globalPoint;
    public RectTransform localPoint;
}

[System.Serializable]
public class GameMusicGenerator
{
    public GameMode gameMode;
    public MusicID musicID;

    public MusicID lastMusicID;

    
    public float startValueForLastMusic = 5;
}

[System.Serializable]
public class HintPanelInfo
{
    public float currentTimeForHint;
    public float delay = 3;
}

public class LoadingPanel : BasePanel
{
    /// <summary>
    /// Static, so it outlives this panel and scene changes: only the first OnShow in a run of the
    /// app takes the startup branch, and later shows take the loading branch unless something sets
    /// it back to true.
    /// </summary>
    public static bool startScene = true;
    public Image loader;
       
    public ModeInfo modeInfo;

    public GameObject logo;
    public GameObject gameInfoDiscription;

    public GameObject loading;
    public int version;
    /// <summary>
    /// Cleared in OnShow and set by OpenGameScreen, so PanelID.GameScreen opens once per show even
    /// though the check runs on every fixed step.
    /// </summary>
    private bool open;

    /// <summary>
    /// Fill range for the loader image; asynchronous scene progress from 0 to 1 is mapped linearly
    /// from x to y.
    /// </summary>
    public Vector2 percentLoad = new Vector2(0, 1);

    public float fakeTimeLoading = 2.5f;
    public float fakeFrequencyLoading = 0.02f;


    static List<string> assetbundleLoaded = new List<string>();


    public override void OnHide()
    {
        base.OnHide();
    }

    /// <summary>
    /// Polled instead of called when the load ends, because readiness also needs
    /// ModelManager.isInit, which this class only clears.
    /// </summary>
    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        OpenGameScreen();
    }

    public override void OnShow()

    {
        base.OnShow();
        open = false;
        GenericSingletonClass<AdsManager>.Instance.Initialize();
        GenericSingletonClass<StoreManager>.Instance.Initialize();
        if (startScene)
        {
            // Runs once per version number, because the flag is stored. For version 1 the stored
            // respect is divided by ten and rounded, so 1234 becomes 123.4 and is stored as 123.
            if (!GameStats.GetVersion(version))
            {
                GameStats.SetVersion(version, true);
                if (version == 1)
                {
                    GameStats.SetRespect(Mathf.RoundToInt(GameStats.GetRespect() / 10f));
                }
            }
            GameStats.SetStage(GameStats.GetLocation(), GameStats.GetSelectStage(GameStats.GetLocation()));
            GameStats.SetLevel(GameStats.GetLocation(), GameStats.GetSelectLevel(GameStats.GetLocation()));

            startScene = false;
            GameStats.SetFreeRunMode(false);

            GameStats.fullLoading = false;
            GameStats.inMenu = true;

            PanelActivate();
            Init();
            GenericSingletonClass<BalancerManager>.Instance.Initialize();
        }
        else
        {
            PanelActivate();

            // fullLoading is set as soon as LoadingScene starts, so a true value here skips
            // starting a second load.
            if (!GameStats.fullLoading)
            {
                if (!GameStats.inMenu)
                {
                    LoadingInGame();
                }
                else
                {
                    LoadingInMenu();
                }
            }
            modeInfo.name.text = GameInfoParser.instance.GetModeName(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation())).ToUpper();
            modeInfo.discription.text = GameInfoParser.instance.GetModeDiscription(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()));
            modeInfo.icon.sprite = GameInfoParser.instance.GetModeIcon(GameStats.GetLocation(), GameStats.GetStage(GameStats.GetLocation()), GameStats.GetLevel(GameStats.GetLocation()));
        }



    }

    /// <summary>
    /// Runs action after delay seconds of unscaled time, so it still fires while Time.timeScale is
    /// 0; a null action is skipped.
    /// </summary>
    IEnumerator CallAction(System.Action action, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        if (action != null) action();

    }


    /// <summary>
    /// Free-run is checked first, so it wins over inMenu. The logo shows for free-run, for menu
    /// loads and for in-game loads with a tutorial selected; only the other in-game loads show the
    /// mode description.
    /// </summary>
    void PanelActivate()
    {
        if (GameStats.GetFreeRunMode())
        {
            logo.SetActive(true);
            gameInfoDiscription.SetActive(false);
        }
        else if (!GameStats.inMenu)
        {
            if (GameStats.GetSelectedTutorial())
            {
                logo.SetActive(true);
                gameInfoDiscription.SetActive(false);

            }
            else
            {
                logo.SetActive(false);
                gameInfoDiscription.SetActive(true);
            }
        }
        else
        {
            logo.SetActive(true);
            gameInfoDiscription.SetActive(false);
        }
        loading.SetActive(!GameStats.fullLoading);
    }

    void Init()
    {
        Localizator.Init();

        // The key deletion and the analytics event happen only while the stored flag still reports
        // a first launch, and the flag is cleared before either runs.
        if (GameStats.GetFirstLaunch())
        {
            GameStats.SetFirstLaunch(false);
            PlayerPrefs.DeleteKey("gcc_configs");
            Analytics.FirstLaunch();
        }

        PanelActivate();


        if (!GameStats.fullLoading)
        {
            if (!GameStats.inMenu)
            {

                LoadingInGame();
            }
            else
            {
                LoadingInMenu();

            }
        }
    }

    public void OpenGameScreen()
    {
        // All four must hold: the target is in-game, a load has started, the level's ModelManager
        // is ready, and the screen has not opened yet in this show.
        if (!GameStats.inMenu && GameStats.fullLoading && ModelManager.isInit && !open)
        {
            open = true;
            PanelManager.instance.OpenPanel(PanelID.GameScreen);
        }
    }

    private void LoadingInGame()
    {
        LoadGame();
    }

    private IEnumerator LoadingScene(System.Action end, string sceneName, Vector2 percent)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        // Set before the first yield, so a second OnShow during the load will not start another
        // scene load. The level being left no longer counts as ready, so the game screen waits
        // for the loaded level's ModelManager.
        GameStats.fullLoading = true;
        ModelManager.isInit = false;
        while (!asyncLoad.isDone)
        {
            // Maps progress into percentLoad. With x 0.2 and y 0.8, progress 0.25 gives 0.2 + 0.6
            // × 0.25 = 0.35. The bar updates once per real second, regardless of timeScale.
            loader.fillAmount = percent.x + (percent.y - percent.x) * asyncLoad.progress;
            yield return new WaitForSecondsRealtime(1);
        }
        if(end!=null)end();
    }

    void LoadGame()
    {
        // Locations 0 to 3 pick Game0 to Game3. Any other value starts no load, so this path
        // leaves fullLoading unset.
        switch (GameStats.GetLocation())
        {

            case 0:
                LoadGame0();
                break;
            case 1:
                LoadGame1();
                break;
            case 2:
                LoadGame2();
                break;
            case 3:
                LoadGame3();
                break;
        }
    }

    void LoadGame0()
    {
        StartCoroutine(LoadingScene(null, "Game0", percentLoad));
    }

    void LoadGame1()
    {
        StartCoroutine(LoadingScene(null, "Game1", percentLoad));
    }

    void LoadGame2()
    {
        StartCoroutine(LoadingScene(null, "Game2", percentLoad));
    }

    void LoadGame3()
    {
        StartCoroutine(LoadingScene(null, "Game3", percentLoad));
    }

    private void LoadingInMenu()
    {
        LoadMenu();  
    }

    void LoadMenu()
    {
        LoadMenuEnd();
    }

    void LoadMenuEnd()
    {
        StartCoroutine(LoadingScene(null, "Menu", percentLoad));
    }

}
