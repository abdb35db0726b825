using UnityEngine;

/// <summary>The tutorial's current step. Its steps are not in this project; 49 means it is over.</summary>
public class Teach : MonoBehaviour
{
    private static Teach instance;

    public int CurTeachStatus;

    public static Teach Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }
}
