using UnityEngine;

public class ShopFreeRun : MonoBehaviour
{
    public Buys m_buy;

    public enum Buys
    {
        Buy1 = 0,
        Buy2 = 1,
        Buy3 = 2,
        Buy4 = 3,
        Buy5 = 4,
        Buy6 = 5
    }
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
      
    }
   /// <summary>
   /// Only logs an error; the _buy argument is not used.
   /// </summary>
   public  void ClickBuy(Buys _buy)
    {
        Debug.LogError("buy = " );
    }
}
