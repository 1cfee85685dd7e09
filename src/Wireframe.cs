/// <summary>
/// Renders this camera in wireframe by turning GL wireframe on just before it renders and off right
/// after.
/// </summary>
[System.Serializable]
public class Wireframe : UnityEngine.MonoBehaviour
{
  public Wireframe()
  {
  }

  public virtual new void OnPreRender()
  {
    UnityEngine.GL.wireframe = true;
  }

  public virtual new void OnPostRender()
  {
    UnityEngine.GL.wireframe = false;
  }

  public virtual new void Main()
  {
  }
}
