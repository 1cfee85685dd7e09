/// <summary>
/// On-screen text that offers to share the score after a crash. Start greys it and hides it. show,
/// sent with the floored distance, stores the score and moves the text into view, and hide moves it
/// away. A click picks one of nine canned messages and opens a prefilled tweet page with the score,
/// link and tags.
/// </summary>
[System.Serializable]
public class TweetButton : UnityEngine.MonoBehaviour
{
  private int distance;

  /// <summary>
  /// Prefix of the tweet page address; the message text is appended as its query value.
  /// </summary>
  private string opener;

  /// <summary>
  /// Link, tags and dash are stored already percent-encoded so they join straight into the query.
  /// </summary>
  private string myurl;

  private string vortex_hash;

  private string LD48_hash;

  private string dash;

  public TweetButton()
  {
    this.opener = "https://twitter.com/intent/tweet?text=";
    this.myurl = "http%3A%2F%2Fgames.example%2Fgames%2FLudumDare26%2F";
    this.vortex_hash = "%23VortexRunner";
    this.LD48_hash = "%23LD48";
    this.dash = "%E2%80%94";
  }

  public virtual new void Start()
  {
    this.guiText.material.color = new UnityEngine.Color(0.7f, 0.7f, 0.7f, 1f);
    this.hide();
  }

  public virtual new void Update()
  {
  }

  public virtual new void show(int dist)
  {
    this.distance = dist;
    // Only the vertical pixel offset changes, 13 here and -13 in hide, which moves the text in and
    // out of view.
    UnityEngine.Vector2 offset = this.guiText.pixelOffset;
    offset.y = 13f;
    this.guiText.pixelOffset = offset;
  }

  public virtual new void hide()
  {
    UnityEngine.Vector2 offset = this.guiText.pixelOffset;
    offset.y = -13f;
    this.guiText.pixelOffset = offset;
  }

  public virtual new void OnMouseDown()
  {
    UnityEngine.Debug.Log("Tweeting");
    // Integer Range excludes its upper bound, giving 0 to 8, so exactly one branch runs per click;
    // plus signs stand for spaces in the query, and the integer score needs no encoding.
    int what = UnityEngine.Random.Range(0, 9);
    if ((what == 0))
    {
      UnityEngine.Application.OpenURL(this.opener + "I+played+@example_dev%27s+dumb+game+" + this.vortex_hash + "+and+scored+" + this.distance + "+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash);
    }
    else
    {
      if ((what == 1))
      {
        UnityEngine.Application.OpenURL(this.opener + "" + this.distance + "+POTATOES+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash + "+" + this.vortex_hash);
      }
      else
      {
        if ((what == 2))
        {
          UnityEngine.Application.OpenURL(this.opener + "I+travelled+" + this.distance + "+km+in+the+" + this.vortex_hash + "+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash);
        }
        else
        {
          if ((what == 3))
          {
            // Messages 3, 6, 7 and 8 leave the score out.
            UnityEngine.Application.OpenURL(this.opener + "" + this.vortex_hash + "+is+a+metaphor+for+my+life%2C+spiraling+out+of+control+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash);
          }
          else
          {
            if ((what == 4))
            {
              UnityEngine.Application.OpenURL(this.opener + "I+only+got+" + this.distance + "+km+in+" + this.vortex_hash + "+and+shouldn%27t+be+proud+of+it+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash);
            }
            else
            {
              if ((what == 5))
              {
                UnityEngine.Application.OpenURL(this.opener + "Hell+yeah%21+" + this.distance + "+km+before+I+crashed+and+burned+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash + "+" + this.vortex_hash);
              }
              else
              {
                if ((what == 6))
                {
                  UnityEngine.Application.OpenURL(this.opener + "Potato+potato+potato+potato+potato+potato+potato+potato+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash + "+" + this.vortex_hash);
                }
                else
                {
                  if ((what == 7))
                  {
                    UnityEngine.Application.OpenURL(this.opener + "You+don%27t+care+about+my+score+but+you+should+still+play+" + this.vortex_hash + "%21+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash);
                  }
                  else
                  {
                    if ((what == 8))
                    {
                      UnityEngine.Application.OpenURL(this.opener + "Sam+please+write+a+tweet+about+my+score+here%21+" + this.dash + "+" + this.myurl + "+" + this.LD48_hash + "+" + this.vortex_hash);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }

  public virtual new void Main()
  {
  }
}
