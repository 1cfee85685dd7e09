// Stand-in for the engine's services: only what the scripts and the example call.
// There is no renderer, no browser and no input device: the host sets the input for each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public static class Time
  {
    public static float deltaTime;
    public static float time;
    public static float timeScale = 1f;
  }

  public enum KeyCode
  {
    I
  }

  // Axes by name, the keys and buttons pressed this frame, and whether mouse button 0 is held.
  public static class Input
  {
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<string> pressed = new HashSet<string>();
    public static bool mouse_held;
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    public static bool GetButtonDown(string name) => pressed.Contains(name);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    public static bool anyKeyDown => pressed.Count > 0;
    public static bool GetMouseButton(int button) => button == 0 && mouse_held;
  }

  // Saved to a plain text file in the working directory and read back at first use.
  public static class PlayerPrefs
  {
    private const string file = "PlayerPrefs.txt";
    private static Dictionary<string, object> loaded;

    private static Dictionary<string, object> prefs
    {
      get
      {
        if (loaded == null)
        {
          loaded = new Dictionary<string, object>();
          // A line is "i value key" or "f value key", so a key may hold spaces.
          foreach (string[] words in File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split(' ', 3)) : new string[0][])
          {
            loaded[words[2]] = words[0] == "i" ? (object)int.Parse(words[1]) : float.Parse(words[1], CultureInfo.InvariantCulture);
          }
        }
        return loaded;
      }
    }

    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static float GetFloat(string key) => prefs.GetValueOrDefault(key) is float value ? value : 0f;
    public static int GetInt(string key) => prefs.GetValueOrDefault(key) is int value ? value : 0;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
    public static void Save() => File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "i " : "f ") + Convert.ToString(p.Value, CultureInfo.InvariantCulture) + " " + p.Key));
  }

  public static class Application
  {
    // Carried out at the end of the frame.
    public static void LoadLevel(int level) => Engine.next_level = level;
    // There is no browser here: the URL is printed.
    public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
  }

  public static class Physics
  {
    public static void IgnoreCollision(Collider a, Collider b) => Engine.ignored.Add((a, b));
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
  }

  public static class GL
  {
    public static bool wireframe;
  }
}
