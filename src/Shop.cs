using UnityEngine;

/// <summary>One shop of the map; its customers are those its area has served.</summary>
public class Shop : MonoBehaviour
{
    public int index;

    public int GetShopCustomerNum()
    {
        return GameData.instance.AreaServerdNum[index];
    }
}
