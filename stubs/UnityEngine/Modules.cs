// Stand-in for the Unity engine and its packages, not the engine: scenes, the navigation agent, UI,
// the event system, the input system's callback context, native arrays and jobs.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Scene files don't exist: a load, at the end of the frame, unloads every object, makes the
    /// index active and raises sceneLoaded, where the host may build the new scene.</summary>
    public static class SceneManager
    {
        static int active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => StandIn.pendingScene = sceneBuildIndex;

        internal static void Loaded(int index)
        {
            active = index;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { active = 0; sceneLoaded = null; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>No navmesh: the agent walks straight toward its destination at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Move(float dt)
        {
            if (!hasPath || !enabled) return;
            Vector3 left = destination - transform.position;
            transform.position = left.magnitude <= speed * dt ? destination : transform.position + left.normalized * speed * dt;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Slider : Behaviour { public float value; }
    public class Image : Behaviour { public Sprite sprite; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;

            /// <summary>The stand-in's host-side way to make a context.</summary>
            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public InputActionPhase phase { get; }
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() where T : struct => value is T v ? v : default;
        }
    }
}

namespace Unity.Collections
{
    public enum Allocator { Persistent }

    public struct NativeArray<T> : IDisposable where T : struct
    {
        T[] items;
        public NativeArray(int length, Allocator allocator) { items = new T[length]; }
        public T this[int index] { get => items[index]; set => items[index] = value; }
        public int Length => items.Length;
        public void Dispose() => items = null;
    }
}

namespace Unity.Jobs
{
    public interface IJob { void Execute(); }
    public interface IJobParallelFor { void Execute(int index); }

    /// <summary>The job runs, on this thread, when Complete is called.</summary>
    public struct JobHandle
    {
        internal Action work;
        public void Complete() { work?.Invoke(); work = null; }
    }

    public static class IJobExtensions
    {
        public static JobHandle Schedule<T>(this T jobData) where T : struct, IJob =>
            new JobHandle { work = () => jobData.Execute() };
    }

    public static class IJobParallelForExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount) where T : struct, IJobParallelFor =>
            new JobHandle { work = () => { for (int i = 0; i < arrayLength; i++) jobData.Execute(i); } };
    }
}
