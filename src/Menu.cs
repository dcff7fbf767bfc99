/*
 * Lets derived menus run a callback after a delay in unscaled seconds, optionally holding the
 * protected animating flag true from the start of the wait until the callback returns.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class Menu : MonoBehaviour
{
    protected bool animating;

    protected delegate void Action();

    protected void InvokeDelayed(float delay, Action action, bool updateAnimating = true)
    {
        StartCoroutine(InvokeDelayedCoroutine(delay, action, updateAnimating));
    }

    protected IEnumerator InvokeDelayedCoroutine(float delay, Action action, bool updateAnimating = true)
    {
        if (updateAnimating)
            animating = true;

        // Unscaled time keeps the wait counting down even when Time.timeScale is zero.
        float invokeTime = Time.unscaledTime + delay;
        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();

        while (Time.unscaledTime < invokeTime)
        {
            yield return endFrame;
        }

        action();

        if (updateAnimating)
            animating = false;
    }
}
