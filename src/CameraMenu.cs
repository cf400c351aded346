using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Puts the menu camera in a fixed pose for each sub-menu and pulls the character pose in or out
/// with the screen aspect ratio.
/// </summary>
public class CameraMenu : MonoBehaviour
{
    /// <summary>
    /// конпонет камеры
    /// </summary>
    private Camera mainCamera;
    /// <summary>
    /// ссылка на трансформ
    /// </summary>
    private Transform mainCameraTransform;

    /// <summary>
    /// Коэфицент для правильного расположения сцены, при разном разрешении
    /// </summary>
    private float cameraDistanceCoef;

    /// <summary>
    /// Возможные состояния меню
    /// </summary>
    public enum State
    {
        None,
        Idle, //единственное когда камера двигается
        Character, //когда только главная камера
        MoveBehind
    };

    /// <summary>
    /// Текущее состояние
    /// </summary>
    private State _state;
    /// <summary>
    /// Преыдущее состояние
    /// </summary>
    private State _oldstate;
    private State state
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            // _state is written before this check, so setting the same value again still stores it
            // but runs no mode change.
            if (_oldstate == _state)
            {
                return; //если одно и то же, то выход 
            }

            switch (value)
            {
                case State.Character:
                    ActivateCharacterMode();
                    break;
                case State.Idle:
                    ActivateIdleMode();
                    break;
            }
            _oldstate = value;
            Debug.Log("Desktop Settings: State change to " + value);

        }
    }

    /// <summary>
    /// Анимация для идла состояния
    /// </summary>
    private TweenPosition tweenPosition;

    /// <summary>
    /// Целевые координаты данного состояния
    /// </summary>
    private Vector3 idleStatePosition;
    /// <summary>
    /// Целевые углы поворота камеры данного состояния
    /// </summary>
    private Vector3 idleStateRotation;

    /// <summary>
    /// Целевые координаты данного состояния
    /// </summary>
    private Vector3 characterStatePosition;
    /// <summary>
    /// Целевые углы поворота камеры данного состояния
    /// </summary>
    private Vector3 characterStateRotation;
    /// <summary>
    /// Буфер для Z координаты
    /// </summary>
    private float characterStatePositionZ;
    

    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Buffer();
    }

    void OnEnable()
    {
        Subscribe();
    }

    void OnDisable()
    {
        UnSubscribe();
    }

    /// <summary>
    /// Подписка
    /// </summary>
    void Subscribe()
    {
        ManagerMenuDesktop.ChangeSubMenuState += ChangeCameraState; //при изменении состояния подменю
        DesktopSettings.VideoChanged += RefreshCameraDistanceCoef; //при смене разрешения в настройках
    }

    /// <summary>
    /// Отписка
    /// </summary>
    void UnSubscribe()
    {
        ManagerMenuDesktop.ChangeSubMenuState -= ChangeCameraState; //при изменении состояния подменю
        DesktopSettings.VideoChanged -= RefreshCameraDistanceCoef; //при смене разрешения в настройках
    }

    /// <summary>
    /// Буферизация
    /// </summary>
    void Buffer() //буфферизация
    {
        mainCamera = GetComponent<Camera>();
        mainCameraTransform = mainCamera.transform;
        tweenPosition = GetComponent<TweenPosition>();
        RefreshCameraDistanceCoef(); //пересчитваем цифры
    }

    /// <summary>
    /// Инициализация состояний с коэфицентом дистанции
    /// </summary>
    void InitCameraStateVectors()
    {
        // Fixed world poses for the menu scene; changing them moves the camera for every screen
        // size.
        idleStatePosition = new Vector3(105.1f, 10.6f, 94.75f);
        idleStateRotation = new Vector3(14, -146, 0);
        characterStatePosition = new Vector3(94f, -3f, 94f);
        characterStateRotation = new Vector3(-5, 180, 0);

        //буферизация для пересчета позиции
        characterStatePositionZ = characterStatePosition.z;        
    }

    /// <summary>
    /// Пересчет всех параметров связанных с дистанцией
    /// </summary>
    void RefreshCameraDistanceCoef()
    {
        InitCameraStateVectors();

        Debug.Log("REsolution - " + Screen.currentResolution.width + "x" + Screen.currentResolution.height);
        //уменьшаем для более высокого разрешения 1.7777778, чем больше тем сильнее растаскивает, разрешение 16 разделить на 9
        cameraDistanceCoef = (float)Screen.currentResolution.width / (float)Screen.currentResolution.height;
        // At 16:9 the offset is 0. At 4:3 it is (1.778 - 1.333) * 2.5, about 1.11, added to z;
        // wider screens subtract. Uses the monitor resolution, not the window size.
        characterStatePosition.z = characterStatePositionZ + (16.0f / 9.0f - cameraDistanceCoef) * 2.5f;
    }

    /// <summary>
    /// обновление камеры при смене разрешения экрана
    /// Через событие
    /// </summary>
    void RefreshCameraDistanceCoef(int width, int height)
    {
        Debug.Log("Desktop Settings: VideoChanged " + width + "x" + height);
        cameraDistanceCoef = (float)width / (float)height;
        characterStatePosition.z = characterStatePositionZ + (16.0f / 9.0f - cameraDistanceCoef) * 2.5f;

        // Applies the new z only when the camera is already in the character state; idle keeps its
        // pose.
        RefreshState();
    }

    /// <summary>
    ///  Установка камеры в стандартное положение, состояние
    /// </summary>
    void Init()
    {
        // Clearing _oldstate makes the setter run even if _state is already Idle.
        _oldstate = State.None;
        state = State.Idle; //первый раз принудительно idle    
    }

    /// <summary>
    /// Приближение моделей (Изменение состояние камеры)
    /// </summary>
    void ChangeCameraState(ManagerMenuDesktop.SubMenuState _substate)
    {
        switch (_substate)
        {
            case ManagerMenuDesktop.SubMenuState.ChooseCharacter:
                state = State.Character;
                break;
            case ManagerMenuDesktop.SubMenuState.ChooseLocation:
                state = State.Idle;
                break;
            default:
                break;
        }
    }
    

    /// <summary>
    /// Включение состояния idle
    /// </summary>
    void ActivateIdleMode()
    {
        // Does nothing if the idle animation is already on, so calling it again does not snap the
        // camera back.
        if (tweenPosition.enabled != true)
        {
            tweenPosition.enabled = true; //включаем анимацию            
            tweenPosition.Play();
            mainCameraTransform.position = idleStatePosition;
            mainCameraTransform.rotation = Quaternion.Euler(idleStateRotation);
        }
    }

    /// <summary>
    /// Включение состояния character
    /// </summary>
    void ActivateCharacterMode()
    {
        // Turned off first so the idle animation does not overwrite the position set below.
        tweenPosition.enabled = false; //выключаем анимацию
        mainCameraTransform.position = characterStatePosition;
        mainCameraTransform.rotation = Quaternion.Euler(characterStateRotation);
    }

    /// <summary>
    /// Обновляем состояние
    /// </summary>
    void RefreshState()
    {
        _oldstate = State.None;
        state = _state;
    }    
     
    void RefreshCamera()
    {
        RefreshCameraDistanceCoef(); //пересчитваем цифры
        RefreshState();
    }
    
}
