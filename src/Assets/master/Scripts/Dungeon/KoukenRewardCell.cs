/// <summary>
/// 報酬設定表のを表すスクリプト
/// </summary>
using UnityEngine;
using UnityEngine.UI;

public class KoukenRewardCell : MonoBehaviour
{
	#region インスペクタ変数

	public Image bg;

	public Text text;

	#endregion

	/// <summary>
	/// Koukenの報酬情報を設定
	/// </summary>
	/// <param name="koukenReward">Kouken reward.</param>
	/// <param name="isGet">報酬受け取り済みか</param>
	/// <param name="isOdd">奇数番目か</param>
	public void SetInformation(response.KoukenReward koukenReward, bool isGet, bool isOdd)
	{
		// Only odd rows get the background image, giving alternating stripes.
		bg.enabled = isOdd;

		// Line endings are normalised to LF so every line break in the description can be followed
		// by a full-width space, indenting continuation lines like the first.
		string txt = string.Format(
			"{0}ポイント\n　{1}",
			koukenReward.kouken_point.ToCommaFormat(),
			koukenReward.description.GetLineEndingToLF().Replace("\n", "\n　")
		);

		if (isGet)
		{
			txt += "（達成済！）";
			text.color = Color.yellow;
		}
		text.text = txt;
	}
}
