/*
 * Awake stores the instance in a static field for other scripts to reach; Show sets both image
 * colours and then activates the mask.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The full-screen mask behind a panel, in the panel's top and bottom colours.</summary>
public class FullScreenMaskManager : MonoBehaviour
{
    private static FullScreenMaskManager instance;

    public GameObject mask;
    public Image top;
    public Image bottom;

    public static FullScreenMaskManager Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }

    public void Show(Color topColor, Color bottomColor)
    {
        top.color = topColor;
        bottom.color = bottomColor;
        mask.SetActive(true);
    }

    /// <summary>
    /// Leaves the colours as they are; the next Show replaces them.
    /// </summary>
    public void Hide()
    {
        mask.SetActive(false);
    }
}
