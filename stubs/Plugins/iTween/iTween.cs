// Stand-in for iTween (the iTween tweening library is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component to the target that runs the tween in Update over
/// Time.deltaTime (unscaledDeltaTime with "ignoretimescale"), honouring "delay", "time" (default
/// 1 s) or "speed", "easetype" (linear, easeInQuad, easeInOutSine, easeOutExpo; easeOutExpo is the
/// default, other names run linear), "islocal", and on completion sends "oncomplete" (with
/// "oncompleteparams") to "oncompletetarget" (default: the target). A path ("path": Transform[]
/// or Vector3[]) is followed along straight segments. A tween that starts stops a running tween
/// of the same kind (move, rotate, shake) on the same object.
/// </summary>
public class iTween : MonoBehaviour
{
    private enum Kind
    {
        MoveTo,
        MoveBy,
        MoveAdd,
        RotateTo,
        Shake
    }

    private Kind kind;
    private Hashtable args;
    private bool isLocal;
    private bool ignoreTimeScale;
    private float delay;
    private float duration;
    private string easeType;
    private float elapsed;
    private bool started;
    private bool finished;

    private Vector3 startPosition;
    private Vector3 endPosition;
    private Vector3[] pathPoints;
    private bool orientToPath;
    private Quaternion startRotation;
    private Quaternion endRotation;
    private Vector3 shakeAmount;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd count logs the error, but this stub still fills the table from the complete pairs
        // and drops the lone last argument; iTween's own Hash returns null in that case.
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: the arguments must come in name, value pairs");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string key = args[i] as string;
            table[key != null ? key.ToLowerInvariant() : args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveTo, args);
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.MoveBy, Hash("amount", amount, "time", time));
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveAdd, args);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Launch(target, Kind.RotateTo, Hash("rotation", rotation, "time", time));
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Hash("amount", amount, "time", time));
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Shake, args);
    }

    /// <summary>Stops every tween on the target where it is (no oncomplete).</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Halt();
        }
    }

    /// <summary>Draws the path as an editor gizmo; nothing is drawn at play time.</summary>
    public static void DrawPath(Transform[] path)
    {
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.isLocal = GetBool(args, "islocal", false);
        tween.ignoreTimeScale = GetBool(args, "ignoretimescale", false);
        tween.delay = GetFloat(args, "delay", 0f);
        tween.easeType = args.ContainsKey("easetype") ? Convert.ToString(args["easetype"]) : "easeOutExpo";
    }

    void Update()
    {
        if (finished)
        {
            return;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            if (elapsed < delay)
            {
                return;
            }
            elapsed -= delay;
            Begin();
        }

        float percent = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(percent);
        if (percent >= 1f)
        {
            Complete();
        }
    }

    // The start values are taken when the tween begins (after its delay), as iTween does.
    private void Begin()
    {
        started = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.started && !other.finished && other.kind == kind)
            {
                other.Halt();
            }
        }

        startPosition = isLocal ? transform.localPosition : transform.position;
        startRotation = isLocal ? transform.localRotation : transform.rotation;
        float distance = 0f;
        switch (kind)
        {
            case Kind.MoveTo:
                if (args.ContainsKey("path"))
                {
                    SetUpPath();
                    for (int i = 1; i < pathPoints.Length; i++)
                    {
                        distance += Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
                    }
                }
                else
                {
                    endPosition = startPosition;
                    if (args.ContainsKey("position"))
                    {
                        endPosition = GetPoint(args["position"]);
                    }
                    endPosition.x = GetFloat(args, "x", endPosition.x);
                    endPosition.y = GetFloat(args, "y", endPosition.y);
                    endPosition.z = GetFloat(args, "z", endPosition.z);
                    distance = Vector3.Distance(startPosition, endPosition);
                }
                break;
            case Kind.MoveBy:
            case Kind.MoveAdd:
                Vector3 amount = GetAmount();
                if (kind == Kind.MoveBy)
                {
                    // MoveBy moves in the object's own space, MoveAdd in world space.
                    amount = transform.rotation * amount;
                    startPosition = transform.position;
                    isLocal = false;
                }
                endPosition = startPosition + amount;
                distance = amount.magnitude;
                break;
            case Kind.RotateTo:
                // Only a Vector3 "rotation" is read here, and "x", "y", "z" are ignored. iTween's
                // RotateTo also accepts a Transform's rotation and single-axis keys.
                endRotation = Quaternion.Euler((Vector3)args["rotation"]);
                break;
            case Kind.Shake:
                shakeAmount = GetAmount();
                break;
        }

        duration = GetFloat(args, "time", 1f);
        if (args.ContainsKey("speed"))
        {
            float speed = GetFloat(args, "speed", 0f);
            duration = speed > 0f ? distance / speed : 0f;
        }
    }

    private void SetUpPath()
    {
        List<Vector3> points = new List<Vector3>();
        // movetopath (default on) starts the path from where the object is.
        if (GetBool(args, "movetopath", true))
        {
            points.Add(startPosition);
        }
        foreach (object point in (IEnumerable)args["path"])
        {
            points.Add(GetPoint(point));
        }
        pathPoints = points.ToArray();
        orientToPath = GetBool(args, "orienttopath", false);
    }

    private void Apply(float percent)
    {
        float t = Ease(percent);
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveBy:
            case Kind.MoveAdd:
                Vector3 position = pathPoints != null ? PointOnPath(t) : Vector3.LerpUnclamped(startPosition, endPosition, t);
                if (orientToPath)
                {
                    Vector3 current = isLocal ? transform.localPosition : transform.position;
                    if (position != current)
                    {
                        transform.rotation = Quaternion.LookRotation(position - current);
                    }
                }
                SetPosition(position);
                break;
            case Kind.RotateTo:
                Quaternion rotation = Quaternion.Slerp(startRotation, endRotation, t);
                if (isLocal)
                {
                    transform.localRotation = rotation;
                }
                else
                {
                    transform.rotation = rotation;
                }
                break;
            case Kind.Shake:
                if (percent >= 1f)
                {
                    SetPosition(startPosition);
                    break;
                }
                float left = 1f - percent;
                SetPosition(startPosition + new Vector3(
                    UnityEngine.Random.Range(-shakeAmount.x, shakeAmount.x) * left,
                    UnityEngine.Random.Range(-shakeAmount.y, shakeAmount.y) * left,
                    UnityEngine.Random.Range(-shakeAmount.z, shakeAmount.z) * left));
                break;
        }
    }

    private void Complete()
    {
        finished = true;
        enabled = false;
        Destroy(this);
        if (!args.ContainsKey("oncomplete"))
        {
            return;
        }
        string method = Convert.ToString(args["oncomplete"]);
        GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (receiver == null)
        {
            return;
        }
        if (args.ContainsKey("oncompleteparams"))
        {
            receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Halt()
    {
        finished = true;
        enabled = false;
        Destroy(this);
    }

    private void SetPosition(Vector3 position)
    {
        if (isLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    // The point a fraction t of the way along the path's straight segments, by length.
    private Vector3 PointOnPath(float t)
    {
        // iTween moves along a Catmull-Rom curve through the path points. This stub goes straight
        // from point to point and shares the eased fraction out by segment length. For example,
        // with segments of 2 and 6 and t = 0.5, wanted is 4, so the point lies 2 of the way into
        // the 6-long second segment.
        if (pathPoints.Length == 1)
        {
            return pathPoints[0];
        }
        float total = 0f;
        for (int i = 1; i < pathPoints.Length; i++)
        {
            total += Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
        }
        float wanted = total * Mathf.Clamp01(t);
        for (int i = 1; i < pathPoints.Length; i++)
        {
            float segment = Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
            if (wanted <= segment && segment > 0f)
            {
                return Vector3.Lerp(pathPoints[i - 1], pathPoints[i], wanted / segment);
            }
            wanted -= segment;
        }
        return pathPoints[pathPoints.Length - 1];
    }

    private Vector3 GetAmount()
    {
        Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
        amount.x = GetFloat(args, "x", amount.x);
        amount.y = GetFloat(args, "y", amount.y);
        amount.z = GetFloat(args, "z", amount.z);
        return amount;
    }

    private Vector3 GetPoint(object value)
    {
        Transform point = value as Transform;
        if (point != null)
        {
            return isLocal ? point.localPosition : point.position;
        }
        return (Vector3)value;
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case "easeInQuad":
                return t * t;
            case "easeInOutSine":
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case "easeOutExpo":
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            default:
                return t;
        }
    }

    private static float GetFloat(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    private static bool GetBool(Hashtable args, string key, bool fallback)
    {
        return args.ContainsKey(key) ? (bool)args[key] : fallback;
    }
}
