// Stands in for the Unity engine's player loop, time and input. The host side (Engine.Step,
// Engine.Reset and Input's Press, Hold and SetAxis) is for the example and the tests only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public const float frameTime = 0.02f;

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
    internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
    internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();

    /// <summary>Destroys every object and sets time, input, randomness and the scene back to the start.</summary>
    public static void Reset()
    {
        foreach (GameObject obj in objects.ToList()) {
            obj.DestroyNow();
        }
        coroutines.Clear();
        invokes.Clear();
        destroys.Clear();
        Physics2D.touching.Clear();
        Time.time = Time.realtimeSinceStartup = 0;
        Time.timeScale = 1;
        Random.InitState(0);
        Input.Reset();
        SceneManager.Reset();
    }

    /// <summary>Plays one frame of frameTime seconds.</summary>
    public static void Step()
    {
        Time.unscaledDeltaTime = frameTime;
        Time.deltaTime = frameTime * Time.timeScale;
        Time.realtimeSinceStartup += frameTime;
        Time.time += Time.deltaTime;
        // A coroutine started in this frame goes on from the next one.
        var resumable = coroutines.ToList();

        foreach (MonoBehaviour script in all<MonoBehaviour>().Where(s => !s.awoken)) {
            script.awoken = true;
            script.Send("Awake");
        }
        foreach (MonoBehaviour script in all<MonoBehaviour>().Where(s => !s.started && s.running)) {
            script.started = true;
            script.Send("Start");
        }
        if (Time.timeScale > 0) {
            each("FixedUpdate");
            Physics2D.Simulate();
        }
        each("Update");

        foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList()) {
            // one cancelled by an earlier one this frame is gone from the list
            if (invokes.Remove(invoke) && invoke.target.alive) {
                invoke.target.Send(invoke.method);
            }
        }
        // Coroutines stop with their object; the others go on unless they wait.
        foreach (var coroutine in resumable) {
            if (!coroutine.owner.alive || !coroutine.owner.gameObject.activeInHierarchy) {
                coroutines.Remove(coroutine);
            } else if (!(coroutine.routine.Current is WaitForSecondsRealtime wait && wait.until > Time.realtimeSinceStartup)
                       && !coroutine.routine.MoveNext()) {
                coroutines.Remove(coroutine);
            }
        }
        SceneManager.Apply();
        foreach (var destroy in destroys.Where(d => d.time <= Time.time).ToList()) {
            destroys.Remove(destroy);
            destroy.obj.DestroyNow();
        }
        Input.Reset(false);
    }

    // The components of type T on active objects.
    internal static List<T> all<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

    static void each(string message)
    {
        foreach (MonoBehaviour script in all<MonoBehaviour>()) {
            if (script.started && script.running) {
                script.Send(message);
            }
        }
    }
}

public static class Time
{
    public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
    public static float timeScale = 1;
}

public class WaitForSecondsRealtime
{
    internal readonly float until;

    public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
}

public enum KeyCode { E, R, Space }

public static class Input
{
    static readonly HashSet<string> down = new HashSet<string>(), held = new HashSet<string>();
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static Vector3 mousePosition { get; set; }

    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
    public static bool GetMouseButton(int button) => held.Contains("Mouse" + button);
    public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

    /// <summary>Host side: a button or key (Fire1, Space, R, E) is down for the next frame.</summary>
    public static void Press(string name) => down.Add(name);

    /// <summary>Host side: a mouse button (Mouse0, Mouse1) is held from now on, or released.</summary>
    public static void Hold(string name, bool isHeld)
    {
        if (isHeld) {
            held.Add(name);
        } else {
            held.Remove(name);
        }
    }

    /// <summary>Host side: an axis (Horizontal, Vertical) keeps this value until changed.</summary>
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;

    internal static void Reset(bool all = true)
    {
        down.Clear();
        if (all) {
            held.Clear();
            axes.Clear();
            mousePosition = new Vector3(0, 0);
        }
    }
}
