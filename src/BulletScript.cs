/// <summary>
/// On any collision, sends damage to the object hit, with no error if nothing there handles it,
/// then destroys the bullet.
/// </summary>
[System.Serializable]
public class BulletScript : UnityEngine.MonoBehaviour
{
  public BulletScript()
  {
  }

  public virtual new void Start()
  {
  }

  public virtual new void Update()
  {
  }

  public virtual new void OnCollisionEnter(UnityEngine.Collision col)
  {
    col.gameObject.SendMessage("damage", UnityEngine.SendMessageOptions.DontRequireReceiver);
    UnityEngine.Object.Destroy(this.gameObject);
  }

  public virtual new void Main()
  {
  }
}
