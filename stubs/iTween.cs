// Small working replacement for the iTween tweening library (served by no registry): only the calls
// the game makes. Each call adds a tween to the target that changes its transform every frame on
// game time, after its delay, with its ease and loop.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack, easeInOutExpo, easeInOutBack }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, Scale }

    enum Mode { To, From, By }

    Kind kind;
    Mode mode;
    Hashtable args;
    Vector3 start, end;
    float time, delay, elapsed;
    bool running, back;
    EaseType easeType;
    LoopType loopType;

    /// <summary>Key and value pairs into a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, Kind.Move, Mode.To);

    /// <summary>Jumps to the given coordinates and moves back to where the object was.</summary>
    public static void MoveFrom(GameObject target, Hashtable args) => Add(target, args, Kind.Move, Mode.From);

    public static void MoveBy(GameObject target, Hashtable args) => Add(target, args, Kind.Move, Mode.By);

    public static void RotateTo(GameObject target, Hashtable args) => Add(target, args, Kind.Rotate, Mode.To);

    /// <summary>Turns by the given amounts in whole turns (.25 is 90 degrees).</summary>
    public static void RotateBy(GameObject target, Hashtable args) => Add(target, args, Kind.Rotate, Mode.By);

    public static void ScaleTo(GameObject target, Hashtable args) => Add(target, args, Kind.Scale, Mode.To);

    static void Add(GameObject target, Hashtable args, Kind kind, Mode mode)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.mode = mode;
        // Only the keys read below take effect; others such as oncomplete are kept but ignored,
        // whereas iTween calls the named method when the tween ends.
        tween.args = args;
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        // A table without easeType gives linear here, whereas iTween's own default ease is
        // easeOutExpo; an ease name outside the four in EaseType makes Enum.Parse throw.
        tween.easeType = Option(args, "easeType", EaseType.linear);
        tween.loopType = Option(args, "loopType", LoopType.none);
    }

    static float Number(Hashtable args, string key, float otherwise) =>
        args[key] == null ? otherwise : Convert.ToSingle(args[key], CultureInfo.InvariantCulture);

    static T Option<T>(Hashtable args, string key, T otherwise) where T : struct, Enum =>
        args[key] is T value ? value : args[key] is string name ? Enum.Parse<T>(name) : otherwise;

    bool IsLocal => args["isLocal"] is bool local && local;

    Vector3 Value
    {
        get => kind == Kind.Move ? (IsLocal ? transform.localPosition : transform.position) : kind == Kind.Rotate ? transform.localEulerAngles : transform.localScale;
        set
        {
            if (kind == Kind.Scale)
                transform.localScale = value;
            else if (kind == Kind.Rotate)
                transform.localEulerAngles = value;
            else if (IsLocal)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    /// <summary>The given x, y and z over the base; a whole vector under "position" or "scale" replaces it.</summary>
    Vector3 Given(Vector3 over)
    {
        if (args[kind == Kind.Scale ? "scale" : "position"] is Vector3 whole)
            return whole;
        return new Vector3(Number(args, "x", over.x), Number(args, "y", over.y), Number(args, "z", over.z));
    }

    void Begin()
    {
        start = end = Value;
        if (mode == Mode.To)
            end = Given(start);
        else if (mode == Mode.From)
            Value = start = Given(end);
        else
            end = start + Given(Vector3.zero) * (kind == Kind.Rotate ? 360 : 1);
        float speed = Number(args, "speed", 0);
        // Speed is read only for rotations here; iTween also turns speed into a duration for moves
        // and scales.
        if (kind == Kind.Rotate && speed > 0)
            time = Vector3.Distance(start, end) / speed;
    }

    void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0)
                return;
            Begin();
            running = true;
        }
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1 : Mathf.Clamp(elapsed / time, 0, 1);
        Value = Vector3.LerpUnclamped(start, end, Ease(back ? 1 - t : t));
        if (t < 1)
            return;
        if (loopType == LoopType.none)
            Destroy(this);
        elapsed = 0;
        back = loopType == LoopType.pingPong && !back;
    }

    float Ease(float t)
    {
        const float s = 1.70158f, s2 = s * 1.525f;
        switch (easeType)
        {
            case EaseType.easeOutBack:
                t -= 1;
                return t * t * ((s + 1) * t + s) + 1;
            case EaseType.easeInOutExpo:
                if (t <= 0 || t >= 1)
                    return t;
                return t < .5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, 10 - 20 * t)) / 2;
            case EaseType.easeInOutBack:
                t *= 2;
                if (t < 1)
                    return t * t * ((s2 + 1) * t - s2) / 2;
                t -= 2;
                return (t * t * ((s2 + 1) * t + s2) + 2) / 2;
            default:
                return t;
        }
    }
}
