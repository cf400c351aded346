using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// код писать для фиксированного положения кнопок
/// </summary>
public class CustomeButton : MyButton
{
    /// <summary>
    /// Scales the button up when its menu state becomes active and back down for any other state.
    /// </summary>
    TweenScale tweenScale;
    /// <summary>
    /// Активна ли сейчас кнопка 
    /// </summary>
    bool Active;
    
    // Use this for initialization
    void Awake()
    {
        Buffer(); //потом как работает, в память
    }

    void Start()
    {
    }

    void OnEnable()
    {
        Subscribe(); //подписка
    }

    void OnDisable()
    {
        UnSubscribe(); //отписка
    }

    /// <summary>
    /// подписываемся на события
    /// </summary>
    void Subscribe()
    {
        ManagerMenuDesktop.ChangeMenuState += ChangeButtonActivity; //изменение состояния
    }

    /// <summary>
    /// отписываемся от событий
    /// </summary>
    void UnSubscribe()
    {
        ManagerMenuDesktop.ChangeMenuState -= ChangeButtonActivity; //изменение состояния
    }
    

    // Update is called once per frame
    void Update()
    {
    }

    void Buffer() //буфферизация
    {
        // The tween sits on a child object; it has to be found before OnEnable subscribes, which
        // is why this runs in Awake.
        tweenScale = GetComponentInChildren<TweenScale>();
    }

    #region TweenScale
    void TweenForward()
    {        
        tweenScale.enabled = true;
        tweenScale.PlayForward();
    }
    void TweenReverse()
    {
        // Every button hears every state change, so inactive buttons replay the reverse tween too;
        // enabling it is needed for playback to run.
        tweenScale.enabled = true;
        tweenScale.PlayReverse();
    }
    #endregion
    #region TweenActivity
    void ChangeButtonActivity(ManagerMenuDesktop.MenuState menuState)
    {
        if (ActivateState == menuState)
        {
            TweenForward(); //включаем твин
        }
        else
        {
            TweenReverse(); //выключаем твин
        }
    }
    #endregion
}
