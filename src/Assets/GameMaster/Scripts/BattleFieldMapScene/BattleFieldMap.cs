/*
 * Shows the series map image only for one series id, fading its alpha from 0 to 1 through an
 * iTween value tween that calls OnUpdateMap on each step; any other id hides the image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using def;

namespace BattleField
{
  public class BattleFieldMap : MonoBehaviour
  {
    [Header("Inspectors")]
    [SerializeField]
    private Image map;

    public void SetInformation(int series_id)
    {
      if (series_id == 1091)
      {
        map.enabled = true;
        map.color = GameSystem.COLOR_TRANSPARENCY;

        iTween.Stop(this.gameObject);
        // The fade waits 0.2 s, then runs over 0.26 s.
        Hashtable h = iTween.Hash("from", 0.0f, "to", 1.0f,
                                   "delay", 0.2f, "time", 0.26f,
                                   "onupdatetarget", this.gameObject
                                   , "onupdate", "OnUpdateMap");

        iTween.ValueTo(map.gameObject, h);
      }
      else
      {
        map.enabled = false;
      }
    }

    /// <summary>
    /// Tween callback that keeps the image white and applies only the tweened alpha.
    /// </summary>
    private void OnUpdateMap(float value)
    {
      map.color = new Color(1.0f, 1.0f, 1.0f, value);
    }
  }
}
