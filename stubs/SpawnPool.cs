// Stand-in for the pool manager plug-in's SpawnPool: Spawn gives back an inactive instance of the
// named prefab made active, else a new copy of the prefab registered in the pool.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    public GameObject[] prefabs;
    private readonly List<Transform> spawned = new List<Transform>();

    public Transform Spawn(string prefabName)
    {
        Transform instance = spawned.FirstOrDefault(t => t.gameObject.name == prefabName && !t.gameObject.activeSelf);
        if (instance != null)
        {
            instance.gameObject.SetActive(true);
            return instance;
        }
        instance = Instantiate(prefabs.First(p => p.name == prefabName), transform).transform;
        spawned.Add(instance);
        return instance;
    }
}
