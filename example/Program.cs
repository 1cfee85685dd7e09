// The host: it does the engine's part for the scripts, building level 0 in code and running
// frames from the lines typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
  public static void Main()
  {
    // Overwritten by the render step in every frame, so after a line that runs several frames only
    // the last frame's description is printed.
    string screen = "";
    // Builder 0 must be registered before load(0), which clears the scene and then runs it.
    Engine.levels.Add(build_level);
    Engine.render = () => screen = describe();
    Engine.load(0);
    // Reading stops at the end of standard input, where ReadLine returns null.
    for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
    {
      play(line);
      Console.WriteLine(screen);
    }
    // Saved on quitting, as the engine does.
    PlayerPrefs.Save();
  }

  // Level 0, the scene that the editor would hold.
  public static void build_level()
  {
    // Only the bullet and potato templates are taken out of the scene, so they never update, and
    // Find and count do not see them.
    GameObject potato = Engine.prefab(make("Potato", typeof(PotatoTumble), typeof(Collider)));
    GameObject bullet = Engine.prefab(make("Bullet", typeof(BulletScript), typeof(Temporary), typeof(Collider), typeof(Rigidbody)));
    GameObject cam = make("Main Camera", typeof(Flight), typeof(Wireframe), typeof(AudioSource), typeof(Rigidbody), typeof(Collider));
    cam.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
    GameObject ship = make("LD26Ship", typeof(Collider));
    // Parented to the camera, so the ship follows it and is removed with it.
    ship.transform.parent = cam.transform;
    ship.transform.localPosition = new Vector3(0f, -1f, 4f);
    Extruder tunnel = new GameObject("Tunnel").AddComponent<Extruder>();
    tunnel.cam = cam;
    tunnel.potato_prefab = potato;
    Flight flight = (Flight)cam.GetComponent(typeof(Flight));
    flight.bullet_prefab = bullet;
    flight.explodesound = make("ExplodeSound", typeof(AudioSource));
    flight.enginehum = make("EngineHum", typeof(AudioSource));
    flight.enginehum.audio.Play();
    flight.distance_text = make("Distance", typeof(GUIText));
    flight.bestdistance_text = make("BestDistance", typeof(GUIText));
    flight.scoreline = make("ScoreLine", typeof(GUITexture));
    flight.tweet = make("Tweet", typeof(GUIText), typeof(TweetButton));
  }

  // One line: its words set the input, then it runs one frame of 1/60 s, or N when it starts with N.
  public static void play(string line)
  {
    // A bare number sets how many frames this line runs; if several appear, the last one wins, so
    // "30 Horizontal=1" holds the axis for 30 frames.
    int frames = 1;
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
      string[] axis = word.Split('=');
      // The number test comes first, so "5" is never taken as a key; a count of 0 or less runs no
      // frame and leaves presses set for the next line.
      if (int.TryParse(word, out int count))
      {
        frames = count;
      }
      else if (axis.Length == 2)
      {
        // "Horizontal=-0.5" sets that axis; a word with two '=' signs falls through to a key
        // press.
        Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
      }
      else if (word == "crash")
      {
        // Collisions are delivered at once, before any of this line's frames.
        Engine.touch(GameObject.Find("Main Camera"), GameObject.Find("Tunnel"));
      }
      else if (word == "hit")
      {
        GameObject bullet = Engine.scene.LastOrDefault(g => g.name == "Bullet(Clone)");
        // Takes the newest bullet and the potato nearest to it; MinBy gives null when no potato
        // exists.
        GameObject potato = bullet == null ? null : Engine.scene.Where(g => g.name == "Potato(Clone)").MinBy(g => Vector3.Distance(g.transform.position, bullet.transform.position));
        if (potato != null)
        {
          Engine.touch(bullet, potato);
        }
      }
      else if (word == "click")
      {
        // Mouse0 counts as held and pressed for the first frame only, while OnMouseDown is sent at
        // once.
        Input.mouse_held = true;
        Input.pressed.Add("Mouse0");
        GameObject.Find("Tweet").SendMessage("OnMouseDown");
      }
      else
      {
        Input.pressed.Add(word);
      }
    }
    for (int i = 0; i < frames; i++)
    {
      Engine.frame(1f / 60f);
      // Presses and the click last one frame; axes are held through the line.
      Input.pressed.Clear();
      Input.mouse_held = false;
    }
    // Axes are cleared after all frames, so GetAxis returns 0 until a later line sets them.
    Input.axes.Clear();
  }

  private static GameObject make(string name, params Type[] parts)
  {
    GameObject made = new GameObject(name);
    foreach (Type part in parts)
    {
      made.AddComponent(part);
    }
    return made;
  }

  /// <summary>
  /// Counts only live objects, since prefabs are kept out of the scene.
  /// </summary>
  private static int count(string name) => Engine.scene.Count(g => g.name == name);

  // What the screen would show, read in the render step.
  private static string describe()
  {
    Mesh mesh = ((MeshFilter)GameObject.Find("Tunnel").GetComponent(typeof(MeshFilter))).mesh;
    // Triangles are the index count divided by three; the tweet counts as shown when its offset is
    // above zero.
    return string.Format(CultureInfo.InvariantCulture, "distance {0} best {1} scoreline {2:F0} tweet {3} | tunnel {4} vertices {5} triangles | potatoes {6} bullets {7} | camera {8} | wireframe {9}",
      GameObject.Find("Distance").guiText.text, GameObject.Find("BestDistance").guiText.text, GameObject.Find("ScoreLine").guiTexture.pixelInset.width,
      GameObject.Find("Tweet").guiText.pixelOffset.y > 0f ? "shown" : "hidden", mesh.vertices.Length, mesh.triangles.Length / 3,
      count("Potato(Clone)"), count("Bullet(Clone)"), GameObject.Find("Main Camera").transform.position, GL.wireframe ? "on" : "off");
  }
}
