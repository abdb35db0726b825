using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty MonoBehaviour; it has no fields and its Start and Update do nothing.
/// </summary>
public class UI_Stastistics_Grid : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
