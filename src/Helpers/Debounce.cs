/*
 * Delays a callback until the interval passes without another Run call, using a coroutine on the
 * given MonoBehaviour.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Helpers
{
    public class Debounce
    {
        Action Callback { get; set; }
        Coroutine Coroutine { get; set; }

        public void Run(Action callback, float interval, MonoBehaviour mono)
        {
            // Each Run replaces the callback, so only the latest one fires.
            Callback = callback;
            ResetTime(mono);
            Coroutine = mono.StartCoroutine(DebounceCoroutine(interval));
        }

        public void ResetTime(MonoBehaviour mono)
        {
            // Must be given the same MonoBehaviour that started the coroutine.
            if(Coroutine != null)
                mono.StopCoroutine(Coroutine);
        }

        IEnumerator DebounceCoroutine(float time)
        {
            yield return new WaitForSeconds(time);
            Callback?.Invoke();
        }
    }
}
