/// <summary>
/// Grows an endless tube mesh ahead of the cam object and trims it behind. Start lays 25 straight
/// rings. While the newest ring is within 300 units of cam, each Update drops rings whose first
/// vertex is more than 50 units away, then moves the heading and radius a little toward randomly
/// chosen targets. It then appends one ring 5 units ahead, rebuilds every triangle and uploads mesh
/// and collider. verts, uvs and tris are shared by make_ring, connect_rings and Update, and verts
/// holds whole rings of num_segs points in order. Rings may spawn potato clusters, and several
/// limits creep each frame to make the run harder.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshCollider))]
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshFilter))]
public class Extruder : UnityEngine.MonoBehaviour
{
  /// <summary>
  /// Radius given to new rings; eases toward radius in small steps instead of jumping.
  /// </summary>
  private float current_radius;

  private float radius;

  private float radiusmin;

  private float radiusmax;

  /// <summary>
  /// Floors that radiusmin and radiusmax shrink toward over time.
  /// </summary>
  private float minradiusmin;

  private float minradiusmax;

  private int num_segs;

  /// <summary>
  /// Centre of the newest ring; its distance to cam decides whether the tube is extended.
  /// </summary>
  private UnityEngine.Vector3 previous_origin;

  private UnityEngine.Vector3 current_origin;

  /// <summary>
  /// Euler angles in degrees that current_target drifts toward; current_target aims each step and
  /// orients each ring.
  /// </summary>
  private UnityEngine.Vector3 next_target;

  private UnityEngine.Vector3 current_target;

  /// <summary>
  /// dir_timer, rad_timer and offsettimer hold Time.time deadlines; starting at zero, each one's
  /// first check picks a fresh value.
  /// </summary>
  private float dir_timer;

  private float rad_timer;

  /// <summary>
  /// Divides the heading step, so smaller values mean faster turns; it falls from 2 to
  /// lerpratelimit.
  /// </summary>
  private float lerprate;

  private float lerpratelimit;

  /// <summary>
  /// potatorate is the chance per ring of a potato cluster; potatoclustersize bounds how many
  /// potatoes a cluster holds.
  /// </summary>
  private float potatorate;

  private float potatoclustersize;

  private float maxpotatorate;

  private float maxpotatoclustersize;

  /// <summary>
  /// Range, in degrees, for the twist offset of each ring's points.
  /// </summary>
  private UnityEngine.Vector2 minmaxoffset;

  private float next_offset;

  private float offset;

  private float offsettimer;

  private bool modified;

  public UnityEngine.GameObject cam;

  public UnityEngine.GameObject potato_prefab;

  private UnityEngine.Mesh mesh;

  /// <summary>
  /// UnityScript arrays grown with push and trimmed with Shift, converted to plain arrays only on
  /// upload.
  /// </summary>
  private UnityScript.Lang.Array verts;

  private UnityScript.Lang.Array tris;

  private UnityScript.Lang.Array uvs;

  public Extruder()
  {
    this.current_radius = 15f;
    this.radius = 15f;
    this.radiusmin = 7f;
    this.radiusmax = 25f;
    this.minradiusmin = 5f;
    this.minradiusmax = 10f;
    this.num_segs = 6;
    this.previous_origin = UnityEngine.Vector3.zero;
    this.current_origin = UnityEngine.Vector3.zero;
    this.current_target = UnityEngine.Vector3.zero;
    this.lerprate = 2f;
    this.lerpratelimit = 0.5f;
    this.potatorate = 0.05f;
    this.potatoclustersize = 2f;
    this.maxpotatorate = 0.5f;
    this.maxpotatoclustersize = 9f;
    this.minmaxoffset = new UnityEngine.Vector2(-60f, 60f);
    this.verts = new UnityScript.Lang.Array();
    this.tris = new UnityScript.Lang.Array();
    this.uvs = new UnityScript.Lang.Array();
  }

  public virtual new void Start()
  {
    this.mesh = ((UnityEngine.MeshFilter)this.GetComponent(typeof(UnityEngine.MeshFilter))).mesh;
    {
      int ring = 0;

      // Builds 25 rings 5 units apart along +x; no triangles exist and nothing reaches the mesh
      // until Update first extends the tube.
      while ((ring < 25))
      {
        this.current_origin = (this.current_origin + new UnityEngine.Vector3(5f, 0f, 0f));
        this.make_ring(this.current_origin);
        this.previous_origin = this.current_origin;
        ++ring;
      }
    }
  }

  public virtual new void Update()
  {
    this.modified = false;
    // Extends only while the newest ring is within 300 units of the camera, so the tube grows only
    // a bounded distance ahead.
    if (((UnityEngine.Vector3.Distance(this.previous_origin, this.cam.transform.position) - 300f) < 0f))
    {
      // Clearing first keeps old triangles from pointing past a shorter vertex array; tris is
      // rebuilt because shifting rings renumbers every vertex.
      this.mesh.Clear();
      this.tris = new UnityScript.Lang.Array();
      bool dropping = true;

      // Removes one ring of num_segs points per pass and stops at the first ring whose first
      // vertex is within 50 units.
      while (dropping && (this.verts.length > 0))
      {
        UnityEngine.Vector3 first_vert;
        first_vert = ((UnityEngine.Vector3)this.verts[0]);
        if (((UnityEngine.Vector3.Distance(first_vert, this.cam.transform.position) - 50f) <= 0f))
        {
          dropping = false;
        }
        else
        {
          {
            int seg = 0;

            while ((seg < this.num_segs))
            {
              this.verts.Shift();
              this.uvs.Shift();
              ++seg;
            }
          }
        }
      }

      if (((UnityEngine.Time.time - this.dir_timer) > 0f))
      {
        // Integer Range excludes its upper bound, so the next change comes after 3 to 9 seconds;
        // each target angle lies in -90 to 90.
        this.dir_timer = (UnityEngine.Time.time + UnityEngine.Random.Range(3, 10));
        this.next_target = new UnityEngine.Vector3(UnityEngine.Random.Range(-90f, 90f), UnityEngine.Random.Range(-90f, 90f), UnityEngine.Random.Range(-90f, 90f));
        UnityEngine.Debug.Log((("TARGET CHANGE: " + this.current_target) + "      ") + this.next_target);
      }

      // Steps each Euler component toward the new heading by the normalized component's size
      // divided by lerprate. As lerprate shrinks the turns get sharper.
      if ((this.current_target != this.next_target))
      {
        // Example: next_target (90, 0, 0) normalizes to (1, 0, 0), so with lerprate 2 x moves 0.5
        // degrees per extension while y and z stay put.
        if (((this.current_target.x - this.next_target.x) > 0f))
        {
          this.current_target.x = (this.current_target.x - (UnityEngine.Mathf.Abs(this.next_target.normalized.x) / this.lerprate));
        }
        else
        {
          this.current_target.x = (this.current_target.x + (UnityEngine.Mathf.Abs(this.next_target.normalized.x) / this.lerprate));
        }

        if (((this.current_target.y - this.next_target.y) > 0f))
        {
          this.current_target.y = (this.current_target.y - (UnityEngine.Mathf.Abs(this.next_target.normalized.y) / this.lerprate));
        }
        else
        {
          this.current_target.y = (this.current_target.y + (UnityEngine.Mathf.Abs(this.next_target.normalized.y) / this.lerprate));
        }

        if (((this.current_target.z - this.next_target.z) > 0f))
        {
          this.current_target.z = (this.current_target.z - (UnityEngine.Mathf.Abs(this.next_target.normalized.z) / this.lerprate));
        }
        else
        {
          this.current_target.z = (this.current_target.z + (UnityEngine.Mathf.Abs(this.next_target.normalized.z) / this.lerprate));
        }
      }

      if (((UnityEngine.Time.time - this.rad_timer) > 0f))
      {
        // Every 3 to 6 seconds a new target radius is picked between the current, shrinking,
        // radiusmin and radiusmax.
        this.rad_timer = (UnityEngine.Time.time + UnityEngine.Random.Range(3f, 6f));
        this.radius = UnityEngine.Random.Range(this.radiusmin, this.radiusmax);
      }

      // Dead band of 0.2; the step is radius/50, e.g. 0.5 toward a target of 25, so going from 15
      // to 25 takes 20 rings.
      if ((((this.current_radius > (this.radius + 0.2f)) || ((this.current_radius - this.radius) < (-0.2f)))))
      {
        if (((this.radius - this.current_radius) > 0f))
        {
          this.current_radius += (this.radius / 50f);
        }
        else
        {
          this.current_radius -= (this.radius / 50f);
        }
      }

      // Steps 5 units along +x turned by the current heading, the same spacing Start uses.
      this.current_origin += (UnityEngine.Quaternion.Euler(this.current_target) * new UnityEngine.Vector3(5f, 0f, 0f));
      this.make_ring(this.current_origin);
      this.connect_rings();
      this.previous_origin = this.current_origin;
      this.modified = true;
    }

    if (this.modified)
    {
      this.mesh.vertices = (UnityEngine.Vector3[])this.verts.ToBuiltin(typeof(UnityEngine.Vector3));
      this.mesh.triangles = (int[])this.tris.ToBuiltin(typeof(int));
      this.mesh.uv = (UnityEngine.Vector2[])this.uvs.ToBuiltin(typeof(UnityEngine.Vector2));
      this.mesh.RecalculateNormals();
      ((UnityEngine.MeshCollider)this.GetComponent(typeof(UnityEngine.MeshCollider))).sharedMesh = null;
      ((UnityEngine.MeshCollider)this.GetComponent(typeof(UnityEngine.MeshCollider))).sharedMesh = this.mesh;
    }

    // These ramps run every frame whether or not a ring was added: lerprate reaches 0.5 after 300
    // s, radiusmin 5 after 2000 s, radiusmax 10 after 5000 s, potatorate 0.5 after 225 s and
    // potatoclustersize 9 after 350 s.
    if (((this.lerprate - this.lerpratelimit) > 0f))
    {
      this.lerprate -= (0.005f * UnityEngine.Time.deltaTime);
    }

    if (((this.radiusmin - this.minradiusmin) > 0f))
    {
      this.radiusmin -= (0.001f * UnityEngine.Time.deltaTime);
    }

    if (((this.radiusmax - this.minradiusmax) > 0f))
    {
      this.radiusmax -= (0.003f * UnityEngine.Time.deltaTime);
    }

    if (((this.potatorate - this.maxpotatorate) < 0f))
    {
      this.potatorate += (0.002f * UnityEngine.Time.deltaTime);
    }

    if (((this.potatoclustersize - this.maxpotatoclustersize) < 0f))
    {
      this.potatoclustersize += (0.02f * UnityEngine.Time.deltaTime);
    }
  }

  /// <summary>
  /// Appends one ring of num_segs points around origin, turned by current_target, with the running
  /// twist offset; may also spawn potatoes.
  /// </summary>
  public virtual new void make_ring(UnityEngine.Vector3 origin)
  {
    // Every 3 to 6 seconds a new twist target between minmaxoffset.x and minmaxoffset.y is chosen.
    if (((UnityEngine.Time.time - this.offsettimer) > 0f))
    {
      this.next_offset = UnityEngine.Random.Range(this.minmaxoffset.x, this.minmaxoffset.y);
      this.offsettimer = (UnityEngine.Time.time + UnityEngine.Random.Range(3f, 6f));
    }

    // Offset moves toward its target by |next_offset|/40 per ring, e.g. 1.5 degrees for a target of
    // 60. It snaps to the target once within one step.
    if (((UnityEngine.Mathf.Abs((this.offset - this.next_offset)) - UnityEngine.Mathf.Abs((this.next_offset / 40f))) > 0f))
    {
      if (((this.offset - this.next_offset) > 0f))
      {
        this.offset -= UnityEngine.Mathf.Abs((this.next_offset / 40f));
      }
      else
      {
        this.offset += UnityEngine.Mathf.Abs((this.next_offset / 40f));
      }
    }
    else
    {
      this.offset = this.next_offset;
    }

    // With 6 segments, angles are 1, 61, 121, 181, 241 and 301 plus offset; each point is up times
    // current_radius, spun about local x by that angle, turned to the heading and moved to origin.
    for (float u = 0f; ((u - this.num_segs) < 0f); ++u)
    {
      float angle = (((360f / this.num_segs) * u) + 1f) + this.offset;
      UnityEngine.Vector3 point = this.current_radius * UnityEngine.Vector3.up;
      point = UnityEngine.Quaternion.Euler(angle, 0f, 0f) * point;
      point = UnityEngine.Quaternion.Euler(this.current_target) * point;
      point += origin;
      this.verts.push(point);
      // Every UV is zero, keeping uvs the same length as verts as the upload needs.
      this.uvs.push(UnityEngine.Vector2.zero);
    }

    // Random.value lies in 0 to 1, so a cluster appears on about potatorate of rings, 5% at the
    // start.
    if (((UnityEngine.Random.value - this.potatorate) < 0f))
    {
      this.make_potatoes();
    }
  }

  /// <summary>
  /// Rebuilds every triangle from index 0; i and i+num_segs are the same slot on adjacent rings,
  /// and since i+1 after a ring's last point is the next ring's first, the strip runs on like a
  /// spiral. Example: 150 vertices let i run to 142, giving 143 quads whose highest index is 149,
  /// the last vertex.
  /// </summary>
  public virtual new void connect_rings()
  {
    {
      int i = 0;

      while ((i < (this.verts.length - this.num_segs - 1)))
      {
        this.tris.push(i);
        this.tris.push((i + this.num_segs));
        this.tris.push((i + 1));
        this.tris.push((i + 1));
        this.tris.push((i + this.num_segs));
        this.tris.push((i + this.num_segs + 1));
        ++i;
      }
    }
  }

  /// <summary>
  /// Integer Range excludes its upper bound: a cluster size of 2 always gives 1 potato, 9 gives 1
  /// to 8. Each lands within current_radius/1.5 of current_origin per axis, e.g. 10 units for
  /// radius 15, with a uniform scale of 2 to 10.
  /// </summary>
  public virtual new void make_potatoes()
  {
    int potatocount = UnityEngine.Random.Range(1, UnityEngine.Mathf.FloorToInt(this.potatoclustersize));

    {
      int spawned = 0;

      while ((spawned < potatocount))
      {
        UnityEngine.GameObject potato = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.potato_prefab, (this.current_origin + new UnityEngine.Vector3(UnityEngine.Random.Range((-this.current_radius / 1.5f), (this.current_radius / 1.5f)), UnityEngine.Random.Range((-this.current_radius / 1.5f), (this.current_radius / 1.5f)), UnityEngine.Random.Range((-this.current_radius / 1.5f), (this.current_radius / 1.5f)))), UnityEngine.Quaternion.identity);
        potato.transform.localScale = (UnityEngine.Vector3.one * UnityEngine.Random.Range(2f, 10f));
        ++spawned;
      }
    }
  }

  public virtual new void Main()
  {
  }
}
