// Stand-in for the analytics SDK bridge, which is not rebuilt: an event only writes its id to the
// console.
using UnityEngine;

public class SDKManager
{
    public static SDKManager Instance { get; } = new SDKManager();

    public void UmengSDK(int id)
    {
        Debug.Log("UmengSDK event " + id);
    }
}
