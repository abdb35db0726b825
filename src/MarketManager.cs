using UnityEngine;

/// <summary>
/// The supermarket map: its shops, the effect layer and the flags the panels read. addShop opens the
/// next shop, FlashMap shows the shops bought, updateCity moves on to the next city.
/// </summary>
public class MarketManager : MonoBehaviour
{
    private static MarketManager instance;

    public int FixScreenHeigit = 1136;
    public GameObject[] ShopList;
    public Transform EffectManager;
    public int IsFullScreen;
    public int IsStartNewCityTeach;

    public static MarketManager Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }

    public void addShop()
    {
        GameData.instance.CurMarketlv++;
        GameData.instance.WriteMarketManager();
    }

    /// <summary>Shows the shops bought (index up to CurMarketlv) and hides the rest.</summary>
    public void FlashMap()
    {
        for (int i = 0; i < ShopList.Length; i++)
        {
            ShopList[i].SetActive(i <= GameData.instance.CurMarketlv);
        }
    }

    /// <summary>The next city starts with its first shop only; the other areas are cleared.</summary>
    public void updateCity()
    {
        GameData.instance.CityCounter++;
        GameData.instance.CurMarketlv = 0;
        GameData.instance.CounterNum = 1;
        for (int i = 1; i < GameData.instance.AreaProfit.Length; i++)
        {
            GameData.instance.AreaProfit[i] = 0;
            GameData.instance.CustomerCapacity[i] = 0;
        }
        GameData.instance.WriteMarketManager();
        FlashMap();
    }
}
