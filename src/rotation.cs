/*
 * Данный скрипт поворачивает игровой объект на заданный угол в заданной системе координат, с заданной скоростью
 * Использовать путем сопоставления скрипта объекту или создание собственного, с использованием класса rotation
 */
using UnityEngine;

//объявление класса. Класс должен наследоваться от класса MonoBehavior для возможности сопоставления со сценой
public class rotation : MonoBehaviour
{
    [Tooltip("Скорость поворота по оси x")]
    public float xRotation;//скорость поворота по осям. Задается в градусах. 
    [Tooltip("Скорость поворота по оси y")]
    public float yRotation;
    [Tooltip("Скорость поворота по оси z")]
    public float zRotation;

    #region Методы

    /* Обычно метод Start используется для инициализации значений в скрипте
     * 
     * Здесь используется для вызова метода rotate
     * InvokeRepeating предназначен для вызова любого метода с задержкой
     * Первый аргумент - название метода, второй аргумент - время до первого вызова в секундах, 
     * последний аргумент - время между вызовами в секундах
    */
    void Start()
    { 
        // The 0.0167 s period only approximates 60 calls per second; the step per call is fixed,
        // so the real speed in degrees per second depends on how often the call fires.
        InvokeRepeating("rotate", 0.0f, 0.0167f);//поворот будет осуществляться 60 раз в секунду (то есть с частотой кадров)
    }

    /* Данный метод используется для отмены действий, непосредственно перед деактивацией объекта.
     * В случае яы не вызвали метод, то поворот будет осуществляться и после деактивации объекта, что 
     * вызовет ошибки
    */
    private void OnDisable()
    {
        // Cancels every Invoke on this component, not only rotate, and the rotation does not
        // resume on re-enable because Start runs once.
        CancelInvoke();
    }

    /*
     * Данные методы используются для активации/деактивации поворотов
     */
    public void clickOn()
    {
        // Calling clickOn while rotate is already scheduled does nothing.
        if (!IsInvoking("rotate"))
            InvokeRepeating("rotate", 0.0f, 0.0167f);
    }
    public void clickOff()
    {
        CancelInvoke();
    }

    /* Метод для осуществления поворота
     * Используем наименования 'rotate' так как такое наименование было использовано в шаблоне вызова метода InvokeRepeating
     * Задание типа void для метода является обязательным, так как метод InvokeRepeating для многих других типов
    */ 
    void rotate()
    {
        // The speed fields are degrees added per call, not per second.
        transform.Rotate(xRotation, yRotation, zRotation, Space.Self);//метод для осуществления поворота,
                                                                //для вращения использован метод Rotate в Space.Self
                                                                //так как он вращает объект относительно его собственых
                                                                //осей координат, а не как некоторые методы глобально
                                                                //На вход передается вектор задающий скорость вращения по 
                                                                //осям в градусах
    }
    #endregion
}
