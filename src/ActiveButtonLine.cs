using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Moves the highlight line under the button that matches the current menu state. Buttons and their
/// states go in the same order.
/// </summary>
public class ActiveButtonLine : MonoBehaviour
{
    /// <summary>
    /// Кнопки, в нужном порядке
    /// </summary>
    public Transform[] Buttons;

    /// <summary>
    /// Положение кнопок на линии, в нужном порядке
    /// </summary>
    private Vector3[] ButtonPosition;

    /// <summary>
    /// Ссылка на трансформ
    /// </summary>
    private Transform _transform;

    /// <summary>
    /// Ссылка на рект трансформ
    /// </summary>
    private RectTransform _rectTransform;
    
    /// <summary>
    /// Целевое положение
    /// </summary>
    private Vector3 targetPosition;

    /// <summary>
    /// ТвинПозишен для движения
    /// </summary>
    private TweenPosition tweenPosition;

    /// <summary>
    /// коэфицент для правильного позиционирования
    /// </summary>
    private float scaleFactor = 0.53333f; //среднее

    // Use this for initialization
    void Awake()
    {
        Subscribe();
    }

    // Use this for initialization
    void Start()
    {
        Buffer();
        CalculatePositionX();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        UnSubscribe(); //отписываемся   
    }

    void Subscribe()
    {
        ManagerMenuDesktop.ChangeMenuState += ChangeTargetPosition; //изменение состояния главных кнопок
    }

    void UnSubscribe()
    {
        ManagerMenuDesktop.ChangeMenuState -= ChangeTargetPosition; //изменение состояния главных кнопок
    }

    void ChangeTargetPosition(ManagerMenuDesktop.MenuState newState)
    {
        if (GetIndexFromMenuStates(newState) < 0)
        {
            return;
        }

        // The state must match some button's ActivateState; other states leave the line where it
        // is.
        ActivateTweenPositionTo(ButtonPosition[GetIndexFromMenuStates(newState)]);
    }

    /// <summary>
    /// Включаем твинпозишн в нужное положение
    /// </summary>
    /// <param name="position">куда движемся</param>
    void ActivateTweenPositionTo(Vector3 position)
    {
        // Starts from where the line is now, so a move that breaks off a tween that is still
        // running does not jump.
        tweenPosition.from = _rectTransform.localPosition; //задаем стартовое положение
        tweenPosition.to = position; //задаем конечное положение
        tweenPosition.ResetToBeginning();
        tweenPosition.enabled = true;
        tweenPosition.Play();
    }

    /// <summary>
    /// Получаем индекс для нутренних массивов
    /// </summary>
    /// <param name="_state">Состояние меню</param>
    /// <returns>Если что не так, то вернет -1</returns>
    int GetIndexFromMenuStates(ManagerMenuDesktop.MenuState _state)
    {
        int returnValue = -1;
        for (int i = 0; i < Buttons.Length; i++)
        {
            // Does not stop at the first match, so with repeated states the last button wins. Each
            // button needs a MyButton component.
            if (_state == Buttons[i].GetComponent<MyButton>().ActivateState)
            {
                returnValue = i;
            }
        }
        return returnValue;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Подготавливаем компоненты
    /// </summary>
    void Buffer() //буфферизация
    {
        _transform = transform;
        _rectTransform = GetComponent<RectTransform>();
        tweenPosition = GetComponent<TweenPosition>();
    }

    /// <summary>
    /// Просчитываем в каком положении нужно линии
    /// </summary>
    void CalculatePositionX()
    {
        ButtonPosition = new Vector3[Buttons.Length];
        for (int i = 0; i < Buttons.Length; i++)
        {
            // Keeps the line's own y and z and takes only x from each button, so buttons must
            // share its parent space.
            ButtonPosition[i] = _rectTransform.localPosition;
            ButtonPosition[i].x = Buttons[i].GetComponent<RectTransform>().localPosition.x;
        }
    }
}
