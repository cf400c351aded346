/*
 * Drives one row of upgrade-point images for one stat of the currently chosen character. The row's
 * state holds the count of saved points, read from PlayerPrefsHelper under a per-character key,
 * and the count of pending points, held on UpgradePanel.instance. ViewPoins repaints the whole
 * row: saved plus pending points are green and the rest are a faded green. Every frame, Update
 * copies the tween image's colour onto the pending images and repaints the row once the pending
 * count falls back to zero. ViewPoins also runs when UpgradePanel or CharacterChange raises its
 * event, and a click forwards the row's state through a static event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointsExperience : MonoBehaviour
{
    [Space(5)]
    public StateParameter state;
    public delegate void UpgradePanelEvent(StateParameter _state);
    /// <summary>
    /// It starts with a no-op delegate, so Invoke in ExperiencePanelClick has a target even when no
    /// listener is attached.
    /// </summary>
    public static event UpgradePanelEvent UpgradePanelClick = delegate (StateParameter a) { return; };
    public enum StateParameter { SpeedRun, SpeedRotation, FallHeight, ScorePoints, Tricks }

    [Header("Work Variable")]
    private int persIndex;
    /// <summary>
    /// Copied from UpgradePanel in Init; Update also compares image colours against this value to
    /// detect a row that needs repainting.
    /// </summary>
    private Color green;
    private Color greenAlpha;
    private List<Image> pointImages = new List<Image>();
    private void Awake()
    {
    }
    private void OnEnable()
    {
        Subscribe();
        // At the first enable, Init has not yet filled pointImages, so this ViewPoins call returns
        // early; Start later repaints the row through NewPlayer.
        this.persIndex = PlayerPrefsHelper.GetInt("ChosenCharacter", 0);
        ViewPoins();
    }
    private void Start()
    {
        Init();
    }
    private void OnDisable()
    {
        UnSubscribe();
    }
    /// <summary>
    /// Kept paired with UnSubscribe in OnEnable and OnDisable, so a disabled row receives no
    /// refresh events.
    /// </summary>
    private void Subscribe()
    {
        UpgradePanel.ViewPointsCheck += ViewPoins;
        CharacterChange.NewCharacterCheck += NewPlayer;
    }
    private void UnSubscribe()
    {
        UpgradePanel.ViewPointsCheck -= ViewPoins;
        CharacterChange.NewCharacterCheck -= NewPlayer;
    }

    /// <summary>
    /// UpgradePanel.instance must already be assigned here, because both colours are read from it.
    /// </summary>
    private void Init()
    {
        this.pointImages.AddRange(GetComponentsInChildren<Image>());
        this.pointImages.RemoveAt(0); //Сместить список, что бы игнорировать главное изображение.

        this.green = UpgradePanel.instance.green;
        this.greenAlpha = UpgradePanel.instance.greenAlpha;

        NewPlayer(PlayerPrefsHelper.GetInt("ChosenCharacter", 0));
    }
    /// <summary>
    /// Stores the index that the PlayerPrefs keys use, for example index 3 gives
    /// "tempCurrentTricks_Character3", then redraws the row with that character's saved counts.
    /// </summary>
    private void NewPlayer(int _currentPlayer)
    {
        persIndex = _currentPlayer;
        ViewPoins();
    }
    private void Update()
    {
        // Each case follows the same pattern and differs only in its PlayerPrefs key and its
        // UpgradePanel counter.
        switch (this.state)
        {
            case StateParameter.SpeedRun:
                if (UpgradePanel.instance.currentPoint_SpeedRun > 0)
                {
                    // Pending points take the tween image's colour, starting just after the saved
                    // ones. With 2 saved and 3 pending, indices 2, 3 and 4 get that colour;
                    // indices past the end of pointImages are skipped.
                    for (int i = PlayerPrefsHelper.GetInt("tempCurrentSpeedRun_Character" + persIndex, 0); i < PlayerPrefsHelper.GetInt("tempCurrentSpeedRun_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_SpeedRun; i++)
                    {
                        if (i < this.pointImages.Count)
                        {
                            this.pointImages[i].color = UpgradePanel.instance.imageForTweenAlphaPoints.color;
                        }
                    }
                }
                else if (PlayerPrefsHelper.GetInt("tempCurrentSpeedRun_Character" + persIndex, 0) - 1 >= 0 && this.pointImages[PlayerPrefsHelper.GetInt("tempCurrentSpeedRun_Character" + persIndex, 0) - 1].color != this.green)
                {
                    ViewPoins();
                }
                break;

            case StateParameter.SpeedRotation:
                if (UpgradePanel.instance.currentPoint_SpeedRotation > 0)
                {
                    for (int i = PlayerPrefsHelper.GetInt("tempCurrentSpeedRotation_Character" + persIndex, 0); i < PlayerPrefsHelper.GetInt("tempCurrentSpeedRotation_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_SpeedRotation; i++)
                    {
                        if (i < this.pointImages.Count)
                        {
                            this.pointImages[i].color = UpgradePanel.instance.imageForTweenAlphaPoints.color;
                        }
                    }
                }
                else if (PlayerPrefsHelper.GetInt("tempCurrentSpeedRotation_Character" + persIndex, 0) - 1 >= 0 && this.pointImages[PlayerPrefsHelper.GetInt("tempCurrentSpeedRotation_Character" + persIndex, 0) - 1].color != this.green)
                {
                    ViewPoins();
                }
                break;

            case StateParameter.FallHeight:
                if (UpgradePanel.instance.currentPoint_FallHeight > 0)
                {
                    for (int i = PlayerPrefsHelper.GetInt("tempCurrentFallHeight_Character" + persIndex, 0); i < PlayerPrefsHelper.GetInt("tempCurrentFallHeight_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_FallHeight; i++)
                    {
                        if (i < this.pointImages.Count)
                        {
                            this.pointImages[i].color = UpgradePanel.instance.imageForTweenAlphaPoints.color;
                        }
                    }
                }
                else if (PlayerPrefsHelper.GetInt("tempCurrentFallHeight_Character" + persIndex, 0) - 1 >= 0 && this.pointImages[PlayerPrefsHelper.GetInt("tempCurrentFallHeight_Character" + persIndex, 0) - 1].color != this.green)
                {
                    ViewPoins();
                }
                break;

            case StateParameter.ScorePoints:
                if (UpgradePanel.instance.currentPoint_Score > 0)
                {
                    for (int i = PlayerPrefsHelper.GetInt("tempCurrentScorePoints_Character" + persIndex, 0); i < PlayerPrefsHelper.GetInt("tempCurrentScorePoints_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_Score; i++)
                    {
                        if (i < this.pointImages.Count)
                        {
                            this.pointImages[i].color = UpgradePanel.instance.imageForTweenAlphaPoints.color;
                        }
                    }
                }
                else if (PlayerPrefsHelper.GetInt("tempCurrentScorePoints_Character" + persIndex, 0) - 1 >= 0 && this.pointImages[PlayerPrefsHelper.GetInt("tempCurrentScorePoints_Character" + persIndex, 0) - 1].color != this.green)
                {
                    ViewPoins();
                }
                break;

            case StateParameter.Tricks:
                if (UpgradePanel.instance.currentPoint_Tricks > 0)
                {
                    for (int i = PlayerPrefsHelper.GetInt("tempCurrentTricks_Character" + persIndex, 0); i < PlayerPrefsHelper.GetInt("tempCurrentTricks_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_Tricks; i++)
                    {
                        if (i < this.pointImages.Count)
                        {
                            this.pointImages[i].color = UpgradePanel.instance.imageForTweenAlphaPoints.color;
                        }
                    }
                }
                else if (PlayerPrefsHelper.GetInt("tempCurrentTricks_Character" + persIndex, 0) - 1 >= 0 && this.pointImages[PlayerPrefsHelper.GetInt("tempCurrentTricks_Character" + persIndex, 0) - 1].color != this.green)
                {
                    ViewPoins();
                }
                break;

            default:
                // Reached only when state holds a value outside the five named members.
                Debug.LogError("Нет параматра в PointsExperience " + this.state);
                break;
        }
    }
    private void ViewPoins()
    {
        // The Unity object check on the instance and the non-empty list together stop the repaint
        // before Init has run or when no panel exists.
        if (UpgradePanel.instance && this.pointImages.Count > 0)
        {
            for (int i = 0; i < this.pointImages.Count; i++)
            {
                // Every image is first reset to faded green, so points that were removed do not
                // stay lit.
                this.pointImages[i].color = this.greenAlpha;
            }
        }
        else 
        {
            return;
        }
        switch (this.state)
        {
            case StateParameter.SpeedRun:
                // The first saved plus pending images turn green. With 2 saved and 1 pending,
                // indices 0 to 2 are green and the rest stay faded.
                for (int i = 0; i < PlayerPrefsHelper.GetInt("tempCurrentSpeedRun_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_SpeedRun; i++)
                {
                    this.pointImages[i].color = this.green;
                }
                break;

            case StateParameter.SpeedRotation:
                for (int i = 0; i < PlayerPrefsHelper.GetInt("tempCurrentSpeedRotation_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_SpeedRotation; i++)
                {
                    this.pointImages[i].color = this.green;
                }
                break;

            case StateParameter.FallHeight:
                for (int i = 0; i < PlayerPrefsHelper.GetInt("tempCurrentFallHeight_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_FallHeight; i++)
                {
                    this.pointImages[i].color = this.green;
                }
                break;

            case StateParameter.ScorePoints:
                for (int i = 0; i < PlayerPrefsHelper.GetInt("tempCurrentScorePoints_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_Score; i++)
                {
                    this.pointImages[i].color = this.green;
                }
                break;

            case StateParameter.Tricks:
                for (int i = 0; i < PlayerPrefsHelper.GetInt("tempCurrentTricks_Character" + persIndex, 0) + UpgradePanel.instance.currentPoint_Tricks; i++)
                {
                    this.pointImages[i].color = this.green;
                }
                break;

            default:
                Debug.LogError("Нет параматра в PointsExperience " + this.state);
                break;
        }
    }
    /// <summary>
    /// Sends this row's stat to every UpgradePanelClick listener, so one handler can serve all
    /// rows.
    /// </summary>
    public void ExperiencePanelClick()
    {
        UpgradePanelClick.Invoke(this.state);
    }
}
