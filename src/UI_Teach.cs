using UnityEngine;

/// <summary>The tutorial hint. Close hides it and moves the tutorial to its next step.</summary>
public class UI_Teach : MonoBehaviour
{
    private static UI_Teach instance;

    public static UI_Teach Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }

    public void Close()
    {
        gameObject.SetActive(false);
        Teach.Instance.CurTeachStatus++;
    }
}
