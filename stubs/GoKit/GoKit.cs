// Small replacement for GoKit: tweens of a position, a shake and a float property, eased, with
// completion handlers. A hidden object kept across scene loads advances them every frame, paused
// game or not.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// GoKit offers many more ease types; this stub has three, and any other value is eased linearly.
/// </summary>
public enum GoEaseType
{
    Linear,
    BounceOut,
    BackOut
}

/// <summary>
/// GoKit's GoShakeType is a set of flags that also covers scale and rotation shakes; this stub has
/// only Position.
/// </summary>
public enum GoShakeType
{
    Position
}

public class GoTweenConfig
{
    // Each property is set up against the target when the tween starts and then given the eased
    // progress.
    internal readonly List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
    internal GoEaseType easeType = GoEaseType.Linear;
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(target =>
        {
            Transform trans = (Transform)target;
            Vector3 start = trans.position;
            Vector3 end = isRelative ? start + endValue : endValue;
            return t => trans.position = start + (end - start) * t;
        });
        return this;
    }

    /// <summary>
    /// Moves the target by up to the magnitude every frameMod frames, then puts it back.
    /// </summary>
    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
    {
        properties.Add(target =>
        {
            Transform trans = (Transform)target;
            Vector3 start = useLocalProperties ? trans.localPosition : trans.position;
            int frame = 0;
            return t =>
            {
                Vector3 offset = t >= 1 || frame++ % frameMod != 0 ? Vector3.zero : new Vector3(
                    UnityEngine.Random.Range(-shakeMagnitude.x, shakeMagnitude.x),
                    UnityEngine.Random.Range(-shakeMagnitude.y, shakeMagnitude.y),
                    UnityEngine.Random.Range(-shakeMagnitude.z, shakeMagnitude.z));
                if (useLocalProperties)
                {
                    trans.localPosition = start + offset;
                }
                else
                {
                    trans.position = start + offset;
                }
            };
        });
        return this;
    }

    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        properties.Add(target =>
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            float start = (float)property.GetValue(target);
            float end = isRelative ? start + endValue : endValue;
            return t => property.SetValue(target, start + (end - start) * t);
        });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }
}

public abstract class AbstractGoTween
{
    protected Action<AbstractGoTween> completeHandler;

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        completeHandler = onComplete;
    }
}

public class GoTween : AbstractGoTween
{
    readonly object target;
    readonly float duration;
    readonly GoTweenConfig config;
    readonly List<Action<float>> setters = new List<Action<float>>();
    float elapsed;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        foreach (Func<object, Action<float>> property in config.properties)
        {
            setters.Add(property(target));
        }
    }

    /// <summary>
    /// False once finished, or when its target was destroyed.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
        {
            return false;
        }
        elapsed += deltaTime;
        float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
        foreach (Action<float> setter in setters)
        {
            setter(Ease(t));
        }
        if (t < 1)
        {
            return true;
        }
        if (config.onCompleteHandler != null)
        {
            config.onCompleteHandler(this);
        }
        if (completeHandler != null)
        {
            completeHandler(this);
        }
        return false;
    }

    float Ease(float t)
    {
        switch (config.easeType)
        {
            case GoEaseType.BackOut:
                float s = 1.70158f;
                t -= 1;
                return t * t * ((s + 1) * t + s) + 1;
            case GoEaseType.BounceOut:
                if (t < 1 / 2.75f)
                {
                    return 7.5625f * t * t;
                }
                if (t < 2 / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}

public class Go : MonoBehaviour
{
    private static Go _instance;
    private readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (_instance == null)
        {
            GameObject driver = new GameObject("GoKit");
            DontDestroyOnLoad(driver);
            _instance = driver.AddComponent<Go>();
        }
        GoTween tween = new GoTween(target, duration, config);
        _instance.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (GoTween tween in tweens.ToArray())
        {
            if (!tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}
