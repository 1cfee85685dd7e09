// Stand-in for the engine's player loop, not engine API: the host registers its scene builders,
// says when objects touch, and runs frames through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Engine
  {
    public static List<GameObject> scene = new List<GameObject>();
    // Builder number i makes level i; render is the host's step between OnPreRender and OnPostRender.
    public static List<Action> levels = new List<Action>();
    public static Action render;
    internal static List<GameObject> dying = new List<GameObject>();
    internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
    internal static int next_level = -1;

    public static void load(int level)
    {
      scene.Clear();
      dying.Clear();
      ignored.Clear();
      next_level = -1;
      levels[level]();
    }

    // A prefab lies outside the running scene: it does not update and Find does not see it.
    public static GameObject prefab(GameObject original)
    {
      scene.Remove(original);
      return original;
    }

    public static void frame(float delta)
    {
      Time.deltaTime = delta;
      Time.time += delta;
      List<MonoBehaviour> scripts = scripts_now();
      foreach (MonoBehaviour script in scripts.Where(s => !s.started))
      {
        script.started = true;
        call(script, "Start", null);
      }
      scripts.ForEach(s => call(s, "Update", null));
      foreach (GameObject moving in scene.Where(g => g.rigidbody != null))
      {
        moving.transform.position += moving.rigidbody.velocity * delta;
      }
      dying.ForEach(remove);
      dying.Clear();
      List<MonoBehaviour> drawing = scripts_now();
      drawing.ForEach(s => call(s, "OnPreRender", null));
      render?.Invoke();
      drawing.ForEach(s => call(s, "OnPostRender", null));
      if (next_level >= 0)
      {
        load(next_level);
      }
    }

    // There is no collision detection: the host says when two objects touch, and each hears of the other.
    public static void touch(GameObject a, GameObject b)
    {
      if (ignored.Contains((a.collider, b.collider)) || ignored.Contains((b.collider, a.collider)))
      {
        return;
      }
      a.SendMessage("OnCollisionEnter", new Collision { gameObject = b }, SendMessageOptions.DontRequireReceiver);
      b.SendMessage("OnCollisionEnter", new Collision { gameObject = a }, SendMessageOptions.DontRequireReceiver);
    }

    // The engine's rule for messages: a method with no parameters, or with one that the value is of.
    // A script's exception is printed and the caller goes on.
    internal static bool call(MonoBehaviour script, string name, object value)
    {
      foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(m => m.Name == name))
      {
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value)))
        {
          try
          {
            method.Invoke(script, parameters.Length == 0 ? null : new object[] { value });
          }
          catch (TargetInvocationException error)
          {
            Console.WriteLine(error.InnerException);
          }
          return true;
        }
      }
      return false;
    }

    private static List<MonoBehaviour> scripts_now() => scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    private static void remove(GameObject gone)
    {
      scene.Remove(gone);
      gone.transform.children.ForEach(c => remove(c.gameObject));
    }
  }
}
