using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class GameAnims
{
    /// <summary>
    /// Counts the label's text from one value to another over the seconds, on the label's own
    /// coroutine, ends on the final value exactly, then calls onFinish.
    /// </summary>
    public static void lerpTextLabel(Text label, double from, double to, float seconds, Action onFinish)
    {
        label.StartCoroutine(LerpTextLabel(label, from, to, seconds, onFinish));
    }

    private static IEnumerator LerpTextLabel(Text label, double from, double to, float seconds, Action onFinish)
    {
        for (float time = 0; time < seconds; time += Time.deltaTime)
        {
            label.text = NumberSystem.Output(from + (to - from) * (time / seconds));
            yield return null;
        }
        label.text = NumberSystem.Output(to);
        onFinish();
    }
}
