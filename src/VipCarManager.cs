using UnityEngine;

/// <summary>Holds the pool that the effects are spawned from.</summary>
public class VipCarManager : MonoBehaviour
{
    private static VipCarManager instance;

    public SpawnPool Spawnpool;

    public static VipCarManager Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }
}
