using UnityEngine;

/// <summary>
/// Opens the panels. When OpenUIID changes to an id that has a panel prefab, the panel is made under
/// this object and touch control is taken from the map; the panel's close gives it back. -1: none.
/// </summary>
public class UICalledManager : MonoBehaviour
{
    private static UICalledManager instance;

    private int openUIID = -1;
    public GameObject[] Panels = new GameObject[25];

    public static UICalledManager Instance
    {
        get => instance;
        set => instance = value;
    }

    public int OpenUIID
    {
        get => openUIID;
        set
        {
            bool changed = value != openUIID;
            openUIID = value;
            if (changed && value >= 0 && value < Panels.Length && Panels[value] != null)
            {
                Instantiate(Panels[value], transform);
                AndroidTouch.Instance.IsCanControol = false;
            }
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
