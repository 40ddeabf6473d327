using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Does the host's part: every test starts from an empty scene and builds its objects inactive,
/// sets their fields as a scene would, then activates them.</summary>
public abstract class HostTest
{
    protected HostTest() => StandIn.Reset();

    protected static T Add<T>(string tag = "Untagged", GameObject parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name) { tag = tag };
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent.transform;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static void On(params Component[] components)
    {
        foreach (var c in components) c.gameObject.SetActive(true);
    }

    protected static InputAction.CallbackContext Performed(object value = null) => new InputAction.CallbackContext(InputActionPhase.Performed, value);
    protected static InputAction.CallbackContext Canceled => new InputAction.CallbackContext(InputActionPhase.Canceled);

    /// <summary>Steps a frame and tells which scene index it loaded, or -1.</summary>
    protected static int LoadedOnStep()
    {
        int loaded = -1;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.buildIndex;
        StandIn.Step();
        return loaded;
    }
}
