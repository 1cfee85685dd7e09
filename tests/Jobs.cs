/*
 * Runs the example game headless on the stub engine: each test builds level 0 afresh, feeds lines
 * to Program.play, and checks the scene, the HUD texts, PlayerPrefs and what was printed. Console
 * output is captured to observe sounds, reloads and opened URLs. Private fields of Extruder are
 * set by reflection to force a tunnel heading. The helpers look objects up by name on each use,
 * because Engine.load replaces every object in the scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's level 0 and its line handling.
public class Jobs
{
  /// <summary>
  /// xUnit makes a new instance for each test, so every test starts with emptied prefs and a
  /// freshly loaded level 0.
  /// </summary>
  public Jobs()
  {
    PlayerPrefs.DeleteAll();
    Engine.levels.Clear();
    Engine.levels.Add(Program.build_level);
    // Clears a hook left by the wireframe test, which would otherwise run in later tests.
    Engine.render = null;
    Engine.load(0);
  }

  private static Mesh mesh => ((MeshFilter)GameObject.Find("Tunnel").GetComponent(typeof(MeshFilter))).mesh;
  private static Transform cam => GameObject.Find("Main Camera").transform;
  private static string text(string name) => GameObject.Find(name).guiText.text;
  private static GameObject[] all(string name) => Engine.scene.Where(g => g.name == name).ToArray();
  private static float tweet_y => GameObject.Find("Tweet").guiText.pixelOffset.y;
  private static Extruder tunnel => (Extruder)GameObject.Find("Tunnel").GetComponent(typeof(Extruder));
  private static FieldInfo tunnel_field(string name) => typeof(Extruder).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
  /// <summary>
  /// Averages the last six vertices, so it assumes each ring adds six vertices at the end of the
  /// array; for example 156 vertices are 26 rings.
  /// </summary>
  private static Vector3 newest_ring(Vector3[] vertices) => vertices.Skip(vertices.Length - 6).Aggregate(Vector3.zero, (sum, v) => sum + v) / 6f;
  private static string play(params string[] lines) => printed(() => lines.ToList().ForEach(Program.play));

  /// <summary>
  /// Console.Out is restored in finally, so a failing action still leaves the console as it was for
  /// later tests.
  /// </summary>
  private static string printed(Action act)
  {
    TextWriter console = Console.Out;
    StringWriter output = new StringWriter();
    Console.SetOut(output);
    try
    {
      act();
    }
    finally
    {
      Console.SetOut(console);
    }
    return output.ToString();
  }

  [Fact]
  public void tunnel_grows_ahead_and_drops_rings_behind()
  {
    play("1");
    // Start's 25 rings and the first frame's.
    Assert.Equal(156, mesh.vertices.Length);
    play("120");
    // Up to a frame that grows the tunnel, since rings are dropped only then.
    Vector3[] vertices = mesh.vertices;
    // Stops at the first frame that assigns a new vertex array, which is seen by reference because
    // the stub's Mesh returns the same array until it is replaced; it gives up after 60 frames.
    for (int i = 0; i < 60 && mesh.vertices == vertices; i++)
    {
      play("1");
    }
    vertices = mesh.vertices;
    // The newest ring is about 300 units ahead of the camera, and the oldest vertex kept is 40 to
    // 50 units behind it.
    Assert.InRange(Vector3.Distance(newest_ring(vertices), cam.position), 299f, 306f);
    Assert.InRange(Vector3.Distance(vertices[0], cam.position), 40f, 50f);
    // Every index must still point into the shortened vertex array, so dropping rings has to
    // renumber the triangles.
    Assert.All(mesh.triangles, i => Assert.InRange(i, 0, vertices.Length - 1));
    // From straight on, a heading with negative components is reached and held, one step a ring.
    tunnel_field("next_target").SetValue(tunnel, new Vector3(-5f, -5f, -5f));
    tunnel_field("current_target").SetValue(tunnel, Vector3.zero);
    // Set 100 s past the current time, so the heading is held toward next_target for the whole
    // run.
    tunnel_field("dir_timer").SetValue(tunnel, Time.time + 100f);
    play("300");
    Vector3 heading = (Vector3)tunnel_field("current_target").GetValue(tunnel);
    Assert.All(new float[] { heading.x, heading.y, heading.z }, c => Assert.InRange(c, -5.5f, -4.5f));
  }

  [Fact]
  public void potatoes_come_in_the_tunnel_move_and_go_when_far()
  {
    play("1");
    // Potatoes made during Start and the first frame are counted first, so only the new cluster is
    // measured.
    int before = all("Potato(Clone)").Length;
    Vector3 ring = newest_ring(mesh.vertices);
    float radius = Vector3.Distance(ring, mesh.vertices.Last());
    tunnel.make_potatoes();
    // At the first cluster size a cluster is one potato, within a cube of radius/1.5 about the newest ring.
    Assert.Equal(before + 1, all("Potato(Clone)").Length);
    GameObject potato = all("Potato(Clone)").Last();
    Assert.NotNull(potato.GetComponent(typeof(PotatoTumble)));
    // A cube of half-width radius/1.5 reaches sqrt(3)/1.5 ≈ 1.155 times the radius at its corners,
    // hence the bound of 1.16.
    Assert.InRange(Vector3.Distance(potato.transform.position, ring), 0f, radius * 1.16f);
    Assert.InRange(potato.transform.localScale.x, 2f, 10f);
    Vector3 start = potato.transform.position;
    play("2");
    Assert.NotEqual(start, potato.transform.position);
    // 401 units from the camera counts as far, so the next frame destroys the potato.
    potato.transform.position = cam.position + new Vector3(-401f, 0f, 0f);
    play("1");
    Assert.DoesNotContain(potato, Engine.scene);
  }

  [Fact]
  public void flying_goes_with_the_speed_and_turns_with_the_vertical_axis()
  {
    play("60");
    // A second at 50, rising by 0.5 a second.
    Assert.InRange(cam.position.x, 50.2f, 50.3f);
    play("30 Vertical=1");
    // With the default Inverted of 1, a positive vertical axis pitches the nose down.
    Assert.True(cam.forward.y < -0.3f);
  }

  [Fact]
  public void key_i_reverses_the_pitch_and_stores_it()
  {
    play("1");
    Assert.Equal(1, PlayerPrefs.GetInt("Inverted"));
    play("I", "30 Vertical=1");
    Assert.Equal(-1, PlayerPrefs.GetInt("Inverted"));
    Assert.True(cam.forward.y > 0.3f);
  }

  [Fact]
  public void hud_shows_the_distance_the_best_and_the_score_line()
  {
    play("60");
    Assert.Equal("50", text("Distance"));
    Assert.Equal("1000", text("BestDistance"));
    // The bar's width is distance/best times 896: 50/1000*896 = 44.8, and 51/1000*896 ≈ 45.7.
    Assert.InRange(GameObject.Find("ScoreLine").guiTexture.pixelInset.width, 50f / 1000f * 896f, 51f / 1000f * 896f);
    PlayerPrefs.SetFloat("BestDistance", 10f);
    Engine.load(0);
    play("30");
    // Once the distance passes the lowered best, the bar stays at its full 896 and the best shows
    // the current distance.
    Assert.Equal(896f, GameObject.Find("ScoreLine").guiTexture.pixelInset.width);
    Assert.Equal(text("Distance"), text("BestDistance"));
  }

  [Fact]
  public void fire_shoots_two_bullets_that_move_with_the_ship_and_an_axis_shoots_once_a_push()
  {
    play("1");
    Assert.Contains("Main Camera plays", play("Fire"));
    GameObject[] bullets = all("Bullet(Clone)");
    Assert.Equal(2, bullets.Length);
    float ship_x = cam.position.x;
    float bullet_x = bullets[0].transform.position.x;
    play("10");
    Assert.Equal(cam.position.x - ship_x, bullets[0].transform.position.x - bullet_x, 0.01f);
    // Holding Fire at 1 over six frames adds only one pair. Dropping to 0.2 and rising again
    // counts as a new push and adds a second pair.
    play("Fire=1", "5 Fire=1");
    Assert.Equal(4, all("Bullet(Clone)").Length);
    play("Fire=0.2", "Fire=1");
    Assert.Equal(6, all("Bullet(Clone)").Length);
  }

  [Fact]
  public void a_bullet_destroys_a_potato_and_itself_and_only_itself_on_the_tunnel()
  {
    play("1");
    tunnel.make_potatoes();
    play("Fire");
    GameObject[] potatoes = all("Potato(Clone)");
    Assert.Contains("ExplodeSound plays", play("hit"));
    // The potatoes were gathered before the hit, so exactly one of them has left the scene.
    Assert.Single(potatoes.Except(Engine.scene));
    GameObject bullet = Assert.Single(all("Bullet(Clone)"));
    // The messages sent when the bullet touches the tunnel, and during the next frame, must all
    // find a receiver.
    string output = printed(() => Engine.touch(bullet, GameObject.Find("Tunnel"))) + play("1");
    Assert.Empty(all("Bullet(Clone)"));
    Assert.NotNull(GameObject.Find("Tunnel"));
    Assert.DoesNotContain("no receiver", output);
  }

  [Fact]
  public void a_bullet_is_gone_after_ten_seconds()
  {
    // At sixty frames a second, 591 frames are still under ten seconds, and 20 more frames go past
    // it.
    play("1", "Fire", "590");
    Assert.Equal(2, all("Bullet(Clone)").Length);
    play("20");
    Assert.Empty(all("Bullet(Clone)"));
  }

  [Fact]
  public void a_crash_keeps_the_better_best_stops_the_hum_and_the_ship_and_shows_the_tweet_label()
  {
    play("60");
    string output = play("crash");
    Assert.InRange(PlayerPrefs.GetFloat("BestDistance"), 50f, 51f);
    Assert.Contains("ExplodeSound plays", output);
    Assert.Contains("EngineHum stops", output);
    Assert.Equal(13f, tweet_y);
    Vector3 at = cam.position;
    play("30 Vertical=1");
    // After the crash the ship no longer moves, even with the vertical axis held.
    Assert.Equal(at, cam.position);
    Assert.Equal("50", text("Distance"));
    PlayerPrefs.SetFloat("BestDistance", 5000f);
    Engine.load(0);
    play("60", "crash");
    // A crash at about 50 does not replace a stored best of 5000.
    Assert.Equal(5000f, PlayerPrefs.GetFloat("BestDistance"));
  }

  [Fact]
  public void after_a_crash_a_key_reloads_the_level_with_the_best_but_a_click_does_not()
  {
    play("60", "crash");
    Transform before = cam;
    play("click");
    // A click does not reload the level, so the camera is still the same object; a key does, and
    // that gives new objects.
    Assert.Same(before, cam);
    play("Space", "1");
    Assert.NotSame(before, cam);
    Assert.Equal("50", text("BestDistance"));
    // After the reload the tweet label is back at -13, where it was before the crash.
    Assert.Equal(-13f, tweet_y);
  }

  [Fact]
  public void a_click_on_the_tweet_label_opens_a_tweet_with_the_whole_distance()
  {
    play("60", "crash");
    // Five of the nine texts carry the score: twenty clicks miss them all about once in ten million.
    string output = play(Enumerable.Repeat("click", 20).ToArray());
    // The text is URL-encoded with spaces as plus signs, so the whole distance stands as "=50+" or
    // "+50+".
    Assert.Matches(@"OpenURL https://twitter\.com/intent/tweet\?text=\S*[=+]50\+", output);
  }

  [Fact]
  public void wireframe_is_on_while_rendering_and_off_after()
  {
    bool during = false;
    // Render runs between OnPreRender and OnPostRender, so this records the wireframe flag as it
    // is during drawing.
    Engine.render = () => during = GL.wireframe;
    play("1");
    Assert.True(during);
    Assert.False(GL.wireframe);
  }
}
