// Stand-in for the engine's objects and components: only what the scripts and the example call.
// It draws nothing, plays no sound and detects no collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
  public class Object
  {
    // The copy gets its own transform at the given place and a field-for-field copy of every other component.
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      // Only a GameObject can be copied in this stub; the engine also accepts a component or any
      // other Object.
      GameObject source = (GameObject)original;
      GameObject copy = new GameObject(source.name + "(Clone)");
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      copy.transform.localScale = source.transform.localScale;
      foreach (Component part in source.components.Where(c => !(c is Transform)))
      {
        // The copy is shallow. A field that refers to the original's components still refers to
        // them, and a script that had already started stays marked started, so Start never runs on
        // its clone. The engine remaps such references and starts each clone. Child transforms are
        // not copied either.
        Component twin = (Component)part.MemberwiseClone();
        twin.gameObject = copy;
        copy.components.Add(twin);
      }
      return copy;
    }

    // The object leaves the scene at the end of the frame's Updates.
    public static void Destroy(Object target) => Engine.dying.Add((GameObject)target);
  }

  public class GameObject : Object
  {
    public string name;
    public Transform transform;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
      this.name = name;
      this.transform = this.AddComponent<Transform>();
      Engine.scene.Add(this);
    }

    public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
      Component part = (Component)Activator.CreateInstance(type);
      part.gameObject = this;
      this.components.Add(part);
      foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
      {
        if (this.GetComponent(need.type) == null)
        {
          this.AddComponent(need.type);
        }
      }
      return part;
    }

    public Component GetComponent(Type type) => this.components.Find(type.IsInstanceOfType);
    public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);
    public AudioSource audio => (AudioSource)this.GetComponent(typeof(AudioSource));
    public GUIText guiText => (GUIText)this.GetComponent(typeof(GUIText));
    public GUITexture guiTexture => (GUITexture)this.GetComponent(typeof(GUITexture));
    public Rigidbody rigidbody => (Rigidbody)this.GetComponent(typeof(Rigidbody));
    public Collider collider => (Collider)this.GetComponent(typeof(Collider));
    public void SendMessage(string name) => this.SendMessage(name, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string name, object value) => this.SendMessage(name, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string name, SendMessageOptions options) => this.SendMessage(name, null, options);

    public void SendMessage(string name, object value, SendMessageOptions options)
    {
      bool taken = false;
      foreach (MonoBehaviour script in this.components.OfType<MonoBehaviour>().ToList())
      {
        taken |= Engine.call(script, name, value);
      }
      if (!taken && options == SendMessageOptions.RequireReceiver)
      {
        Console.WriteLine("SendMessage " + name + " has no receiver!");
      }
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;
    public Transform transform => this.gameObject.transform;
    public AudioSource audio => this.gameObject.audio;
    public GUIText guiText => this.gameObject.guiText;
    public GUITexture guiTexture => this.gameObject.guiTexture;
    public Rigidbody rigidbody => this.gameObject.rigidbody;
    public Collider collider => this.gameObject.collider;
    public Component GetComponent(Type type) => this.gameObject.GetComponent(type);
  }

  public class MonoBehaviour : Component
  {
    internal bool started;
  }

  public class Transform : Component
  {
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    private Transform parent_transform;
    internal List<Transform> children = new List<Transform>();

    public Transform parent
    {
      get => this.parent_transform;
      set
      {
        this.parent_transform?.children.Remove(this);
        // The local values are kept here, so the world position moves with the new parent; the
        // engine keeps the world position instead.
        this.parent_transform = value;
        value?.children.Add(this);
      }
    }

    /// <summary>
    /// Only a direct child with exactly this name is found; the engine also follows paths such as
    /// "a/b".
    /// </summary>
    public Transform Find(string name) => this.children.Find(c => c.gameObject.name == name);

    public Matrix4x4 localToWorldMatrix
    {
      get
      {
        N.Matrix4x4 local = N.Matrix4x4.CreateScale(this.localScale.n) * N.Matrix4x4.CreateFromQuaternion(this.localRotation.q) * N.Matrix4x4.CreateTranslation(this.localPosition.n);
        return new Matrix4x4 { m = this.parent == null ? local : local * this.parent.localToWorldMatrix.m };
      }
    }

    public Vector3 position
    {
      get => Vector3.from(this.localToWorldMatrix.m.Translation);
      set
      {
        N.Matrix4x4 to_local = N.Matrix4x4.Identity;
        if (this.parent != null)
        {
          N.Matrix4x4.Invert(this.parent.localToWorldMatrix.m, out to_local);
        }
        this.localPosition = Vector3.from(N.Vector3.Transform(value.n, to_local));
      }
    }

    // A child's world rotation is its parent's times its own.
    public Quaternion rotation
    {
      get => this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation;
      set => this.localRotation = this.parent == null ? value : new Quaternion(N.Quaternion.Inverse(this.parent.rotation.q) * value.q);
    }

    public Vector3 forward => this.rotation * new Vector3(0f, 0f, 1f);
    public Vector3 up => this.rotation * Vector3.up;
  }

  public class Collider : Component
  {
  }

  public class MeshCollider : Collider
  {
    public Mesh sharedMesh;
  }

  public class Rigidbody : Component
  {
    public Vector3 velocity;
    // One physics step of 0.02 s on a mass of 1.
    public void AddForce(Vector3 force) => this.velocity += force * 0.02f;
  }

  public class Collision
  {
    public GameObject gameObject;
  }

  // The sound device's stand-in: it says what would be heard.
  public class AudioSource : Component
  {
    public float pitch = 1f;
    public void Play() => Console.WriteLine(this.gameObject.name + " plays");
    public void Stop() => Console.WriteLine(this.gameObject.name + " stops");
  }

  public class Material
  {
    public Color color;
  }

  public class GUIText : Component
  {
    public string text = "";
    public Material material = new Material();
    public Vector2 pixelOffset;
  }

  public class GUITexture : Component
  {
    public Rect pixelInset;
  }

  public class Mesh : Object
  {
    /// <summary>
    /// Reading vertices gives the same array each time in this stub, whereas the engine returns a
    /// fresh copy on each read.
    /// </summary>
    public Vector3[] vertices = new Vector3[0];
    public int[] triangles = new int[0];
    public Vector2[] uv = new Vector2[0];
    public Vector3[] normals = new Vector3[0];

    public void Clear()
    {
      this.vertices = new Vector3[0];
      this.triangles = new int[0];
      this.uv = new Vector2[0];
      this.normals = new Vector3[0];
    }

    // Each vertex's normal is the sum of its triangles' face normals, made unit length.
    public void RecalculateNormals()
    {
      N.Vector3[] sum = new N.Vector3[this.vertices.Length];
      for (int i = 0; i + 2 < this.triangles.Length; i += 3)
      {
        int a = this.triangles[i];
        int b = this.triangles[i + 1];
        int c = this.triangles[i + 2];
        N.Vector3 face = N.Vector3.Cross(this.vertices[b].n - this.vertices[a].n, this.vertices[c].n - this.vertices[a].n);
        sum[a] += face;
        sum[b] += face;
        sum[c] += face;
      }
      this.normals = Array.ConvertAll(sum, s => Vector3.from(s == N.Vector3.Zero ? s : N.Vector3.Normalize(s)));
    }
  }

  public class MeshFilter : Component
  {
    private Mesh own;
    // Made at first use, so each filter edits its own mesh.
    public Mesh mesh => this.own ??= new Mesh();
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class RequireComponent : Attribute
  {
    internal Type type;
    public RequireComponent(Type type) { this.type = type; }
  }

  public enum SendMessageOptions
  {
    RequireReceiver,
    DontRequireReceiver
  }
}
