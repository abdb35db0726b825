// Stand-in for the iTween animation library: MoveTo moves the object toward "position" at "speed"
// units a second each frame, back and forth for pingPong. Easing is not modelled.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// MoveTo keeps the start, target, speed and ping-pong flag on the object's single iTween
/// component. Each Update steps toward the target, then swaps the two ends for ping-pong or removes
/// the component.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    public enum EaseType { linear, easeInQuad }

    private Vector3 from, to;
    private float speed;
    private bool pingPong;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.speed = (float)args["speed"];
        tween.pingPong = Equals(args["looptype"], LoopType.pingPong);
    }

    private void Update()
    {
        Vector3 gap = to - transform.position;
        float distance = (float)Math.Sqrt(gap.x * gap.x + gap.y * gap.y + gap.z * gap.z);
        float step = speed * Time.deltaTime;
        if (step < distance)
        {
            float k = step / distance;
            transform.position = transform.position + new Vector3(gap.x * k, gap.y * k, gap.z * k);
            return;
        }
        transform.position = to;
        if (pingPong)
        {
            (from, to) = (to, from);
        }
        else
        {
            Destroy(this);
        }
    }
}
