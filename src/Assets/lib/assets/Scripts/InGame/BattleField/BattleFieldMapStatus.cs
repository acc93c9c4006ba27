/*
 * Fills a map status row with the dungeon name, a slider set to the progress, and a progress label
 * out of 100; progress defaults to 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleField
{
	public class BattleFieldMapStatus : MonoBehaviour
	{
		[SerializeField]
		Text MapName;
		[SerializeField]
		Slider ProgressSlider;
		[SerializeField]
		Text ProgressText;

		public void SetInformation(common.Dungeon dungeon, int progress = 0)
		{
			this.MapName.text = dungeon.name;
			this.ProgressSlider.value = (float)progress;
			this.ProgressText.text = string.Format("進行度\t{0}/100", progress);
		}
	}
}
