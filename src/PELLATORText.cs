using UnityEngine;

/// <summary>
/// Floating combo text that turns toward the camera while it is on screen and removes its parent
/// when its animation ends.
/// </summary>
public class PELLATORText : MonoBehaviour
{
    /// <summary>
    /// Ссылка
    /// </summary>
    public TextMesh thisText;

    /// <summary>   
    /// Камера для поворота
    /// Ссылка
    /// </summary>
    public Camera globalCamera;
        
    /// <summary>
    /// Активированно передвижение
    /// </summary>
    public bool isActiveMove;
    
    // Use this for initialization
    void Awake()
    {
        Init();
        Subscribe();
    }

    void OnDestroy()
    {
        UnSubscribe(); //отписываемся   
    }

    void Subscribe()
    {
        FREERUN_GAME.NewComboCheck += NewText; //при появлении нового комбо
    }

    void UnSubscribe()
    {
        FREERUN_GAME.NewComboCheck -= NewText; //при появлении нового комбо
    }

    // Use this for initialization
    void Start()
    {
    }
    
    /// <summary>
    /// Подключаем компоненты, передаем ссылки
    /// </summary>
    void Init()
    {
        thisText = GetComponentInChildren<TextMesh>();
        if (!globalCamera)
        {
            // Only when no camera is set in the inspector; needs an object tagged "MainCamera".
            globalCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        }
    }

    /// <summary>
    /// Задаем положение
    /// </summary>
    void FixedUpdate()
    {
        if (isActiveMove)
        {            
            transform.LookAt(globalCamera.transform);
        }
    }

    void NewText(int combo)
    {
        thisText.text = "X" + combo.ToString();
    }

    /// <summary>
    /// Если объект попал в поле зрения камеры, включаем движение в запрограммированные координаты
    /// </summary>
    void OnBecameVisible()
    {
        // Turning toward the camera runs only while the renderer is seen by some camera, so
        // offscreen copies cost nothing.
        isActiveMove = true;
    }

    /// <summary>
    /// Метод для уничтожения объекта когда кончается анимация
    /// Вызывается через анимацию
    /// </summary>
    public void MyDestroyObject()
    {
        // Destroys the parent, so the text has to sit under a holder object; called from an
        // animation event.
        DestroyObject(transform.parent.gameObject);
    }

    void OnBecameInvisible()
    {
        isActiveMove = false;        
    }
}
