// Stand-in for the iTween animation package, which no registry serves: MoveBy and RotateBy with
// the keys x, easeType, loopType, delay and time; the tween is a component that moves its object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, amount;
    bool rotate, pingPong;
    string easeType;
    float delay, time = 1, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    /// <summary>
    /// Amounts are in whole turns.
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.from = rotate ? target.transform.rotation.eulerAngles : target.transform.position;
        // Only the x key is read in this stub; iTween's MoveBy and RotateBy also take y and z.
        tween.amount = new Vector3(Number(args, "x", 0) * (rotate ? 360 : 1), 0, 0);
        tween.easeType = (string)args["easeType"];
        tween.pingPong = "pingPong".Equals(args["loopType"]);
        tween.delay = Number(args, "delay", 0);
        tween.time = Number(args, "time", 1);
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = (elapsed - delay) / time;
        if (t < 0)
        {
            return;
        }
        if (pingPong)
        {
            t %= 2;
            t = t > 1 ? 2 - t : t;
        }
        else if (t >= 1)
        {
            t = 1;
            enabled = false;
        }
        Vector3 now = from + amount * Ease(t);
        if (rotate)
        {
            transform.rotation = Quaternion.Euler(now);
        }
        else
        {
            transform.position = now;
        }
    }

    float Ease(float t)
    {
        if (easeType == "easeInOutExpo")
        {
            return t <= 0 || t >= 1 ? t : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1 - (float)Math.Pow(2, 10 - 20 * t) / 2;
        }
        if (easeType == "easeInOutBack")
        {
            const float s = 1.70158f * 1.525f;
            float u = 2 * t;
            return u < 1 ? u * u * ((s + 1) * u - s) / 2 : ((u - 2) * (u - 2) * ((s + 1) * (u - 2) + s) + 2) / 2;
        }
        // Any other ease type runs linearly in this stub, while iTween applies the named curve.
        return t;
    }
}
