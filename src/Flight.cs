/// <summary>
/// Flies the player forward and keeps score. Before a crash, Update steers the object by input,
/// counter-turns the child ship model, which then eases back, and moves forward at a slowly rising
/// speed. It also adds up distance, refreshes the texts and score bar and fires paired bullets.
/// OnCollisionEnter saves a better best distance, swaps engine hum for explosion, has tweet show
/// the score and sets crashed. After that Update only tumbles the ship and waits for a key to
/// reload the first level.
/// </summary>
[System.Serializable]
public class Flight : UnityEngine.MonoBehaviour
{
  public UnityEngine.GameObject distance_text;

  public UnityEngine.GameObject bestdistance_text;

  public UnityEngine.GameObject scoreline;

  public UnityEngine.GameObject bullet_prefab;

  public UnityEngine.GameObject tweet;

  public UnityEngine.GameObject enginehum;

  public UnityEngine.GameObject explodesound;

  private float speed;

  private float distance;

  private bool crashed;

  private UnityEngine.Transform ship;

  /// <summary>
  /// Rest pose of the ship model, which it is eased back toward each frame.
  /// </summary>
  private UnityEngine.Quaternion shiprotation;

  /// <summary>
  /// Sign, 1 or -1, applied to pitch input; persisted under the Inverted key.
  /// </summary>
  private int inv;

  private float agility;

  private UnityEngine.Vector3 motion;

  /// <summary>
  /// Small random rotation the ship spins by after a crash.
  /// </summary>
  private UnityEngine.Quaternion tumble;

  /// <summary>
  /// Lets an analog Fire axis shoot only once per push past 0.5.
  /// </summary>
  private bool refire;

  /// <summary>
  /// Score bar width in pixels when distance reaches the best.
  /// </summary>
  private int scorelinemaxwidth;

  /// <summary>
  /// Used as the target when no best distance has been saved.
  /// </summary>
  private float bestdistance;

  public Flight()
  {
    this.speed = 50f;
    this.inv = 1;
    this.agility = 50f;
    this.motion = UnityEngine.Vector3.zero;
    this.refire = true;
    this.scorelinemaxwidth = 896;
    this.bestdistance = 1000f;
  }

  public virtual new void Start()
  {
    this.ship = this.transform.Find("LD26Ship");
    this.shiprotation = this.ship.localRotation;
    if (UnityEngine.PlayerPrefs.HasKey("BestDistance"))
    {
      this.bestdistance = UnityEngine.PlayerPrefs.GetFloat("BestDistance");
    }

    if (UnityEngine.PlayerPrefs.HasKey("Inverted"))
    {
      this.inv = UnityEngine.PlayerPrefs.GetInt("Inverted");
    }
    else
    {
      // Writes the default so the key exists from the first run.
      UnityEngine.PlayerPrefs.SetInt("Inverted", this.inv);
    }

    this.tumble = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f));
  }

  public virtual new void Update()
  {
    if (!this.crashed)
    {
      if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.I))
      {
        this.inv = -this.inv;
        UnityEngine.PlayerPrefs.SetInt("Inverted", this.inv);
      }

      // Together with the counter-turn below, steering leans the model against the turn, and the
      // lean then fades back to shiprotation.
      this.ship.localRotation = UnityEngine.Quaternion.Lerp(this.ship.localRotation, this.shiprotation, (3f * UnityEngine.Time.deltaTime));
      // Pulls pitch toward 1, the fixed point of (p + 30) / 31; e.g. 1.31 becomes 1.3.
      this.enginehum.audio.pitch = ((this.enginehum.audio.pitch + 30f) / 31f);
      // Turns by agility degrees per second at full stick; inv flips the pitch axis.
      this.transform.rotation = (this.transform.rotation * UnityEngine.Quaternion.Euler((((this.agility * UnityEngine.Input.GetAxis("Vertical")) * this.inv) * UnityEngine.Time.deltaTime), ((this.agility * UnityEngine.Input.GetAxis("Horizontal")) * UnityEngine.Time.deltaTime), 0f));
      this.ship.localRotation = (this.ship.localRotation * UnityEngine.Quaternion.Euler((((-this.agility * UnityEngine.Input.GetAxis("Vertical")) * this.inv) * UnityEngine.Time.deltaTime), ((-this.agility * UnityEngine.Input.GetAxis("Horizontal")) * UnityEngine.Time.deltaTime), 0f));
      // Steering raises pitch by up to 5 per second times how far the combined axes are pushed.
      this.enginehum.audio.pitch = (this.enginehum.audio.pitch + ((UnityEngine.Mathf.Abs((UnityEngine.Input.GetAxis("Vertical") + UnityEngine.Input.GetAxis("Horizontal"))) * 5f) * UnityEngine.Time.deltaTime));
      // motion is this frame's displacement, and its length adds to the distance flown.
      this.motion = ((this.transform.forward * this.speed) * UnityEngine.Time.deltaTime);
      this.transform.position = (this.transform.position + this.motion);
      this.distance += this.motion.magnitude;
      // Speed rises from 50 to 150 over 200 s; agility from 50 to 65 over 1500 s.
      if (((this.speed - 150f) < 0f))
      {
        this.speed += (0.5f * UnityEngine.Time.deltaTime);
      }

      if (((this.agility - 65f) < 0f))
      {
        this.agility += (0.01f * UnityEngine.Time.deltaTime);
      }

      // Once past the best, the best text shows the live distance in grey.
      if (((this.distance - this.bestdistance) > 0f))
      {
        this.bestdistance_text.guiText.text = (string.Empty + UnityEngine.Mathf.FloorToInt(this.distance));
        this.bestdistance_text.guiText.material.color = new UnityEngine.Color(0.7f, 0.7f, 0.7f, 1f);
      }
      else
      {
        this.bestdistance_text.guiText.text = (string.Empty + UnityEngine.Mathf.FloorToInt(this.bestdistance));
      }

      this.distance_text.guiText.text = (string.Empty + UnityEngine.Mathf.FloorToInt(this.distance));
      this.scalescoreline();
      // Fires on a Fire button press, or when the axis passes 0.5 while refire is set; refire
      // returns only after the axis drops below 0.5.
      if ((UnityEngine.Input.GetButtonDown("Fire") || (((UnityEngine.Mathf.Abs(UnityEngine.Input.GetAxis("Fire")) - 0.5f) > 0f) && this.refire)))
      {
        this.refire = false;
        this.audio.Play();
        // A Vector4 built from three values has w 0, so the matrix applies only rotation and scale
        // and the result is added to the ship's position; the two muzzles mirror each other in x.
        UnityEngine.GameObject leftpew = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.bullet_prefab, (this.ship.position + (UnityEngine.Vector3)(this.ship.localToWorldMatrix * new UnityEngine.Vector4(-0.2145569f, 1.248355f, 0.09281263f))), (this.ship.rotation * UnityEngine.Quaternion.Euler(0f, 0f, 90f)));
        UnityEngine.GameObject rightpew = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.bullet_prefab, (this.ship.position + (UnityEngine.Vector3)(this.ship.localToWorldMatrix * new UnityEngine.Vector4(0.2145569f, 1.248355f, 0.09281263f))), (this.ship.rotation * UnityEngine.Quaternion.Euler(0f, 0f, 90f)));
        // Keeps bullets from striking the ship they leave.
        UnityEngine.Physics.IgnoreCollision(leftpew.collider, this.ship.gameObject.collider);
        UnityEngine.Physics.IgnoreCollision(rightpew.collider, this.ship.gameObject.collider);
        UnityEngine.Debug.Log(this.rigidbody.velocity);
        // motion over deltaTime is the ship's velocity, speed along forward, so bullets inherit it
        // before being pushed along ship.up.
        leftpew.rigidbody.velocity = (this.motion / UnityEngine.Time.deltaTime);
        rightpew.rigidbody.velocity = (this.motion / UnityEngine.Time.deltaTime);
        leftpew.rigidbody.AddForce((this.ship.up * 1500f));
        rightpew.rigidbody.AddForce((this.ship.up * 1500f));
      }

      if (((UnityEngine.Mathf.Abs(UnityEngine.Input.GetAxis("Fire")) - 0.5f) < 0f))
      {
        this.refire = true;
      }
    }
    else
    {
      // t is timeScale/15, not scaled by deltaTime, so the tumble advances a fixed fraction each
      // frame.
      this.ship.rotation = UnityEngine.Quaternion.Lerp(this.ship.rotation, (this.ship.rotation * this.tumble), (UnityEngine.Time.timeScale / 15f));
      // Any key or mouse press reloads level 0, except while the left mouse button is held.
      if ((UnityEngine.Input.anyKeyDown && !UnityEngine.Input.GetMouseButton(0)))
      {
        UnityEngine.Application.LoadLevel(0);
        this.tweet.SendMessage("hide");
      }
    }
  }

  public virtual new void OnCollisionEnter()
  {
    UnityEngine.Debug.Log("CRASH");
    // Stores the distance when nothing is saved yet or it beats the saved value, and writes prefs
    // out right away.
    if (!UnityEngine.PlayerPrefs.HasKey("BestDistance") || ((UnityEngine.PlayerPrefs.GetFloat("BestDistance") - this.distance) < 0f))
    {
      UnityEngine.PlayerPrefs.SetFloat("BestDistance", this.distance);
      UnityEngine.PlayerPrefs.Save();
    }

    this.explodesound.audio.Play();
    this.enginehum.audio.Stop();
    // Passes the floored distance so the tweet button can put it in its message.
    this.tweet.SendMessage("show", UnityEngine.Mathf.FloorToInt(this.distance));
    this.crashed = true;
  }

  /// <summary>
  /// Sets the bar width to distance/best of the full width, e.g. 500 of 1000 gives 448 px; beyond
  /// the best it stays at full width and the distance text turns grey.
  /// </summary>
  public virtual new void scalescoreline()
  {
    if (((this.distance / this.bestdistance) - 1f) > 0f)
    {
      UnityEngine.Rect inset = this.scoreline.guiTexture.pixelInset;
      inset.width = this.scorelinemaxwidth;
      this.scoreline.guiTexture.pixelInset = inset;
      this.distance_text.guiText.material.color = new UnityEngine.Color(0.7f, 0.7f, 0.7f, 1f);
    }
    else
    {
      UnityEngine.Rect inset = this.scoreline.guiTexture.pixelInset;
      inset.width = ((this.distance / this.bestdistance) * this.scorelinemaxwidth);
      this.scoreline.guiTexture.pixelInset = inset;
    }
  }

  public virtual new void Main()
  {
  }
}
