/// <summary>
/// Drifting, spinning potato obstacle. Start picks a random spin and a drift of up to 1.5 units per
/// second per axis, and looks up Main Camera and ExplodeSound by name. Update applies both and
/// removes the potato once it is more than 400 units from the camera.
/// </summary>
[System.Serializable]
public class PotatoTumble : UnityEngine.MonoBehaviour
{
  private UnityEngine.Quaternion tumble;

  private UnityEngine.Vector3 motion;

  private UnityEngine.GameObject ship;

  private UnityEngine.GameObject explodesound;

  public PotatoTumble()
  {
  }

  public virtual new void Start()
  {
    this.tumble = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f));
    this.motion = new UnityEngine.Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f));
    this.ship = UnityEngine.GameObject.Find("Main Camera");
    this.explodesound = UnityEngine.GameObject.Find("ExplodeSound");
  }

  public virtual new void Update()
  {
    // Not scaled by deltaTime, so each frame turns a fixed fraction toward one more tumble step.
    this.transform.rotation = UnityEngine.Quaternion.Lerp(this.transform.rotation, (this.transform.rotation * this.tumble), (UnityEngine.Time.timeScale / 3f));
    this.transform.position = (this.transform.position + (this.motion * UnityEngine.Time.deltaTime));
    if (((UnityEngine.Vector3.Distance(this.ship.transform.position, this.transform.position) - 400f) > 0f))
    {
      UnityEngine.Object.Destroy(this.gameObject);
    }
  }

  /// <summary>
  /// Reached through the damage message a bullet sends on impact; plays the explosion, then removes
  /// the potato.
  /// </summary>
  public virtual new void damage()
  {
    this.explodesound.audio.Play();
    UnityEngine.Object.Destroy(this.gameObject);
  }

  public virtual new void Main()
  {
  }
}
