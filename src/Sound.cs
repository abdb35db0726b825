/*
 * Plays sound clips by exact name through the component's AudioSource: the first clip in clips
 * whose name matches plays once, and a name with no match plays nothing. Awake makes this
 * component the Instance.
 */
using UnityEngine;

/// <summary>Plays the sound clips by their names.</summary>
public class Sound : MonoBehaviour
{
    private static Sound instance;

    public AudioClip[] clips;
    public AudioSource source;

    public static Sound Instance
    {
        get => instance;
        set => instance = value;
    }

    private void Awake()
    {
        instance = this;
    }

    public void PlayAudioByName(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                source.PlayOneShot(clip);
                return;
            }
        }
    }
}
