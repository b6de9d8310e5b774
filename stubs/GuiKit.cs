// Small working replacement of the GUI kit's sprites and animations, written from the callers in src/.
// Nothing is drawn: a sprite keeps its text or the animation it plays, an animation moves its value.
using System;
using System.Collections;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string Text = "";
}

public class PackedSprite : MonoBehaviour
{
    public string playing;
    public void PlayAnim(string name) { playing = name; }
}

// Waits its delay, then runs its duration in game time, one step a frame; a negative duration repeats
// for ever in cycles of its size, and with pingPong each other cycle runs back.
public class EZAnimation
{
    public enum ANIM_MODE { To, By, FromTo }

    public delegate float Interpolator(float t);
    public delegate void CompletionDelegate(EZAnimation anim);

    public bool pingPong;

    public static float linear(float t) { return t; }
    public static float sinusIn(float t) { return 1 - (float)Math.Cos(t * Math.PI / 2); }
    public static float sinusOut(float t) { return (float)Math.Sin(t * Math.PI / 2); }
    public static float sinusInOut(float t) { return (1 - (float)Math.Cos(t * Math.PI)) / 2; }

    // begin is asked, when the delay is over, for the step that sets the value at an eased fraction.
    // The animation stops when its target, if any, is destroyed.
    internal static EZAnimation Run(GameObject target, Func<Action<float>> begin, Interpolator interpolator,
        float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate endDelegate)
    {
        var anim = new EZAnimation();
        Engine.Run(target, anim.Steps(begin, interpolator, duration, delay, startDelegate, endDelegate));
        return anim;
    }

    IEnumerator Steps(Func<Action<float>> begin, Interpolator interpolator, float duration, float delay,
        CompletionDelegate startDelegate, CompletionDelegate endDelegate)
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        if (startDelegate != null) startDelegate(this);
        var step = begin();
        var size = Math.Abs(duration);
        for (var from = Time.time; duration < 0 || Time.time - from < duration; )
        {
            var cycles = (Time.time - from) / size;
            var fraction = cycles - (float)Math.Floor(cycles);
            step(interpolator(pingPong && (int)cycles % 2 == 1 ? 1 - fraction : fraction));
            yield return null;
        }
        step(interpolator(1));
        if (endDelegate != null) endDelegate(this);
    }
}

// Moves transform.localPosition.
public static class AnimatePosition
{
    public static EZAnimation Do(GameObject sub, EZAnimation.ANIM_MODE mode, Vector3 dest, EZAnimation.Interpolator interp,
        float duration, float delay, EZAnimation.CompletionDelegate startDelegate, EZAnimation.CompletionDelegate endDelegate)
    {
        return EZAnimation.Run(sub, () =>
        {
            var start = sub.transform.localPosition;
            return f => sub.transform.localPosition = Vector3.Lerp(start, dest, f);
        }, interp, duration, delay, startDelegate, endDelegate);
    }

    public static EZAnimation Do(GameObject sub, EZAnimation.ANIM_MODE mode, Vector3 start, Vector3 dest, EZAnimation.Interpolator interp,
        float duration, float delay, EZAnimation.CompletionDelegate startDelegate, EZAnimation.CompletionDelegate endDelegate)
    {
        return EZAnimation.Run(sub, () => f => sub.transform.localPosition = Vector3.Lerp(start, dest, f),
            interp, duration, delay, startDelegate, endDelegate);
    }
}

// Scales transform.localScale.
public static class AnimateScale
{
    public static EZAnimation Do(GameObject sub, EZAnimation.ANIM_MODE mode, Vector3 start, Vector3 dest, EZAnimation.Interpolator interp,
        float duration, float delay, EZAnimation.CompletionDelegate startDelegate, EZAnimation.CompletionDelegate endDelegate)
    {
        return EZAnimation.Run(sub, () => f => sub.transform.localScale = Vector3.Lerp(start, dest, f),
            interp, duration, delay, startDelegate, endDelegate);
    }
}

// Fades a material's color.
public static class FadeMaterial
{
    public static EZAnimation Do(Material mat, EZAnimation.ANIM_MODE mode, Color start, Color dest, EZAnimation.Interpolator interp,
        float duration, float delay, EZAnimation.CompletionDelegate startDelegate, EZAnimation.CompletionDelegate endDelegate)
    {
        return EZAnimation.Run(null, () => f => mat.color = new Color(start.r + (dest.r - start.r) * f, start.g + (dest.g - start.g) * f,
            start.b + (dest.b - start.b) * f, start.a + (dest.a - start.a) * f), interp, duration, delay, startDelegate, endDelegate);
    }
}

// localScale swells by the magnitude and comes back.
public static class PunchScale
{
    public static EZAnimation Do(GameObject sub, Vector3 magnitude, float duration, float delay,
        EZAnimation.CompletionDelegate startDelegate, EZAnimation.CompletionDelegate endDelegate)
    {
        return EZAnimation.Run(sub, () =>
        {
            var scale = sub.transform.localScale;
            return f => sub.transform.localScale = scale + magnitude * (float)Math.Sin(f * Math.PI);
        }, EZAnimation.linear, duration, delay, startDelegate, endDelegate);
    }
}
