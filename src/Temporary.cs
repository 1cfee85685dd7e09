/// <summary>
/// Destroys its game object once lifetime seconds, 10 by default, have counted down frame by frame.
/// </summary>
[System.Serializable]
public class Temporary : UnityEngine.MonoBehaviour
{
  public float lifetime;

  public Temporary()
  {
    this.lifetime = 10f;
  }

  public virtual new void Update()
  {
    this.lifetime -= UnityEngine.Time.deltaTime;
    if ((this.lifetime <= 0f))
    {
      UnityEngine.Object.Destroy(this.gameObject);
    }
  }

  public virtual new void Main()
  {
  }
}
