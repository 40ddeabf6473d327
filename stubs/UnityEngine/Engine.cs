// Stand-in for the Unity engine, not the engine: time, logging, prefs, input, resources, a flat-ground
// physics query and the plain-state components that src/ uses. No renderer, no collision detection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>0.02 times timeScale; the fixed step inside FixedUpdate.</summary>
        public static float deltaTime => StandIn.inFixedStep ? fixedDeltaTime : fixedDeltaTime * timeScale;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Input
    {
        /// <summary>True during the frame after the host's StandIn.Press(buttonName).</summary>
        public static bool GetButtonDown(string buttonName) => StandIn.pressed.Contains(buttonName);
    }

    public static class Resources
    {
        /// <summary>A file named path, with any extension, under ./Resources gives a T of that name.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine("Resources", path);
            var dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir).Any(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)))
                return null;
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    /// <summary>The only surface is the ground plane y = 0.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir.y >= 0 || origin.y < 0 || origin.y / -dir.y > maxDistance) return false;
            float distance = origin.y / -dir.y;
            hitInfo = new RaycastHit { point = origin + dir * distance, normal = Vector3.up, distance = distance };
            return true;
        }
    }

    /// <summary>Moves by velocity each physics step under gravity and rests on the ground plane y = 0.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        internal void Move(float dt)
        {
            velocity += Vector3.down * 9.81f * dt;
            transform.position += velocity * dt;
            if (transform.position.y < 0)
            {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                if (velocity.y < 0) velocity.y = 0;
            }
        }
    }

    /// <summary>Moves by velocity each physics step, no gravity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider : Component { public bool enabled = true; }
    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class CapsuleCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { public Material material; }
    public class TrailRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class Sprite : Object { }
    public class Material : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Records the last state played.</summary>
    public class Animator : Behaviour
    {
        public string playing;
        public void Play(string stateName) => playing = stateName;
    }

    /// <summary>Counts its plays.</summary>
    public class ParticleSystem : Component
    {
        public int plays;
        public void Play() => plays++;
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
