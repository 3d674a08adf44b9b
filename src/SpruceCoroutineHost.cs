/*
 * Runs a callback after a delay on one lazily created host object that survives scene loads, so
 * the callback can fire after the caller's scene is gone.
 */
using System.Collections;
using UnityEngine;

public class SpruceCoroutineHost : MonoBehaviour
{
    private static SpruceCoroutineHost _instance;

    public static SpruceCoroutineHost Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SpruceCoroutineHost");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SpruceCoroutineHost>();
            }

            return _instance;
        }
    }

    public void RunAfterSeconds(float seconds, System.Action callback)
    {
        StartCoroutine(SleepRoutine(seconds, callback));
    }

    private IEnumerator SleepRoutine(float seconds, System.Action callback)
    {
        yield return new WaitForSeconds(seconds);
        // A null callback is allowed: the wait still runs, then nothing is invoked.
        callback?.Invoke();
    }
}
