using UnityEngine;

/// <summary>The profit banner at the top of the screen.</summary>
public class UI_ProfitBanner : MonoBehaviour
{
    public static UI_ProfitBanner instance;

    private void Awake()
    {
        instance = this;
    }
}
