/*
 * Runs an action once after waiting the given seconds; the returned coroutine does nothing until
 * the caller starts it with StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using System;

namespace Helper
{
    public class WaitActionTimeHelper
    {
        public static IEnumerator deferredInvoke(float seconds, Action action)
        {
            yield return new UnityEngine.WaitForSeconds(seconds);
            action();
        }
    }
}
