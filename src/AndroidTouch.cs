using UnityEngine;

/// <summary>Touch control of the map; the panels take it while they are open.</summary>
public class AndroidTouch : MonoBehaviour
{
    private static AndroidTouch instance;

    public bool IsCanControol = true;

    public static AndroidTouch Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }
}
