/*
 * Shows a dungeon's level by enabling the image and picking sources[level - 1], so level 1 uses
 * the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleFieldDungeonLevel : MonoBehaviour
{

  public Image image;
  public Sprite[] sources;

  private void Start()
  {

  }

  public void SetInformation(int level)
  {
    image.enabled = true;
    image.sprite = sources[level - 1];
  }
}
