// Stands in for Unity: what the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
  internal bool destroyed;

  public static implicit operator bool(Object obj) => obj is not null && !(obj is Component c ? c.gameObject : obj).destroyed;

  public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
    var source = original as GameObject ?? (original as Component).gameObject;
    var clone = new GameObject(source.name) { tag = source.tag, components = source.components.Select(c => (Component)c.MemberwiseClone()).ToList() };
    clone.components.ForEach(c => c.gameObject = clone);
    clone.transform.position = position;
    clone.transform.rotation = rotation;
    return (T)(original is GameObject ? clone : (Object)clone.components[source.components.IndexOf(original as Component)]);
  }

  public static void Destroy(GameObject gameObject) {
    // Unity defers destruction to the end of the frame; this stub marks the object destroyed and
    // removes it from the scene at once.
    gameObject.destroyed = true;
    PlayerLoop.scene.Remove(gameObject);
  }
}

public class GameObject : Object {
  public string name, tag;
  internal bool active = true;
  internal List<Component> components = new();

  public GameObject(string name) {
    this.name = name;
    AddComponent<Transform>();
    PlayerLoop.scene.Add(this);
  }

  public Transform transform => GetComponent<Transform>();
  public T AddComponent<T>() where T : Component, new() { components.Add(new T { gameObject = this }); return (T)components.Last(); }
  public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
  public void SetActive(bool value) => active = value;
  public static GameObject Find(string name) => PlayerLoop.scene.FirstOrDefault(o => o.active && o.name == name);
  public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
  /// <summary>
  /// An unknown tag just gives an empty array here, whereas Unity throws for a tag that is not
  /// defined.
  /// </summary>
  public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.scene.Where(o => o.active && o.tag == tag).ToArray();
}

public class Component : Object {
  public GameObject gameObject;
  public Transform transform => gameObject.transform;
  public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component { }

public class Transform : Component {
  public Vector3 position, localScale = new(1, 1, 1);
  public Quaternion rotation;
  public Vector3 up => rotation * new Vector3(0, 1);
}

public class Rigidbody2D : Component {
  public Vector2 velocity;
  public float angularVelocity, mass = 1;
  public float rotation { get => transform.rotation.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
  public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
}

public class Collider2D : Component { public bool isTrigger; }

public class Collision2D { public GameObject gameObject; }

public record struct Vector2(float x, float y) {
  public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
  public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
  public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public record struct Vector3(float x, float y, float z = 0) {
  public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
  public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion {
  float z;
  public Vector3 eulerAngles => new(0, 0, (z % 360 + 360) % 360);
  /// <summary>
  /// Only z is kept; the x and y angles are ignored, unlike Unity.
  /// </summary>
  public static Quaternion Euler(float x, float y, float z) => new() { z = z };
  public static Vector3 operator *(Quaternion q, Vector3 v) {
    float cos = MathF.Cos(q.z * MathF.PI / 180), sin = MathF.Sin(q.z * MathF.PI / 180);
    return new(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
  }
}

public static class Mathf {
  public static float Pow(float f, float p) => MathF.Pow(f, p);
  public static float Max(float a, float b) => Math.Max(a, b);
}

public static class Random {
  static System.Random random = new();
  public static int Range(int min, int max) => random.Next(min, max);
  public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
}

public static class Time {
  public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f;
}

public static class Input {
  public static HashSet<string> buttonsDown = new();
  public static Dictionary<string, float> axes = new();
  public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
  public static float GetAxis(string name) => axes.GetValueOrDefault(name);
}

public static class Debug {
  public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerLoop {
  public static List<GameObject> scene = new();
  static HashSet<object> started = new(), touching = new();

  public static void Frame() {
    Send(Active<MonoBehaviour>().Where(started.Add), "Start");
    if(Time.timeScale > 0) {
      Send(Active<MonoBehaviour>(), "FixedUpdate");
      // Only velocity moves bodies here. Unity would also turn them by angularVelocity and push
      // colliding bodies apart.
      Active<Rigidbody2D>().ForEach(body => body.transform.position += new Vector3(body.velocity.x, body.velocity.y) * Time.fixedDeltaTime);
      Contacts();
    }
    // Unity measures real frame time; here deltaTime is fixed at 0.02 s times timeScale, and 0
    // while paused.
    Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
    Send(Active<MonoBehaviour>().Where(started.Contains), "Update");
  }

  static List<T> Active<T>() => scene.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

  static void Send(IEnumerable<Component> targets, string message, params object[] arguments) {
    foreach(var target in targets.Where(target => target)) {
      target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(target, arguments);
    }
  }

  // circles of half the x scale, messaged on a contact's first frame
  static void Contacts() {
    var colliders = Active<Collider2D>();
    foreach(var a in colliders) {
      foreach(var b in colliders.Skip(colliders.IndexOf(a) + 1)) {
        Vector2 gap = a.transform.position + b.transform.position * -1;
        float reach = (a.transform.localScale.x + b.transform.localScale.x) / 2;
        if(gap.x * gap.x + gap.y * gap.y >= reach * reach) {
          touching.Remove((a, b));
        } else if(touching.Add((a, b))) {
          bool trigger = a.isTrigger || b.isTrigger;
          string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
          Send(a.gameObject.components, message, trigger ? b : new Collision2D { gameObject = b.gameObject });
          Send(b.gameObject.components, message, trigger ? a : new Collision2D { gameObject = a.gameObject });
        }
      }
    }
  }
}
