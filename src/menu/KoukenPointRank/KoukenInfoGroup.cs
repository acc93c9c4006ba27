/*
 * Shows the player's kouken point total and progress toward the next reward, reading everything
 * from the GameManager's koukenPointBase. SetInformation turns the span between the previous and
 * next reward thresholds into two slider fills: the current points, and the current points plus an
 * optional preview amount. It also writes the remaining-points and reward text. The reward list
 * button opens the KoukenRewardsDialog.
 */
using UnityEngine;
using UnityEngine.UI;
using common;

public class KoukenInfoGroup : MonoBehaviour 
{
	[Header("Inspectors")]
	[SerializeField]
	Text totalPointText;
	[SerializeField]
	Slider slider;
	[SerializeField]
	Slider sliderAdd;
	[SerializeField]
	Text remainingText;
	[SerializeField]
	Text rewardText;

	[Header("Panel")]
	[SerializeField]
	KoukenRewardsDialog koukenRewardsDialog;

	void Start()
	{
	}

	/// <summary>
	/// addKoukenPoint only changes the sliderAdd fill; the stored points and all text stay based on
	/// the current total, so this must be called again to refresh after points change.
	/// </summary>
	public void SetInformation(int addKoukenPoint = 0)
	{
		//触り過ぎると精神を削られますので、小分け自推奨
		//貢献ポイントを扱うやつ
		KoukenPointBase koukenPointBase = util.MonoSingleton <GameManager>.instance.koukenPointBase;
		//報酬のインデックス
		int rewardIndex = koukenPointBase.ResentRewardIndex;
		//現在のポイント
		int currentKoukenPoint = koukenPointBase.KoukenPoint;
		//次のポイント
		int nextPoint = koukenPointBase.GetNextKoukenPoint(rewardIndex);
		//前のポイント
		int beforePoint = koukenPointBase.GetBeforeKoukenPoint(rewardIndex);

		//スライダー値
		float sliderValue = 1f;
		//加算スライダー値
		float sliderAddValue = 0f;

		//割り算用のから忙しいか
		int tempCurrentPoint, tempNextPoint, tempBeforePoint;
		//tempを入れる
		tempNextPoint = nextPoint;
		tempBeforePoint = beforePoint;
		tempCurrentPoint = currentKoukenPoint;

		//加算値
		int addCurrentPoint = currentKoukenPoint + addKoukenPoint;

		// Example: before 100, next 300, current 150, add 100 gives sliderValue 50/200 = 0.25 and
		// sliderAddValue 150/200 = 0.75. A zero or negative span skips the division, leaving a
		// full main bar and an empty add bar.
		if(tempNextPoint - tempBeforePoint > 0)
		{
			// A negative reward index also keeps those defaults, matching the all-rewards-obtained
			// text set below.
			if(rewardIndex >= 0)
			{
				//現在の値/スライダー上限値 で割合を出す
				sliderValue = 1f * (tempCurrentPoint - tempBeforePoint) / (tempNextPoint - tempBeforePoint);
				//表示がしなむと思われるので
				if (sliderValue > 1f) sliderValue = 1f;



				//加算の値
				sliderAddValue = 1f * (addCurrentPoint - tempBeforePoint) / (tempNextPoint - tempBeforePoint);
				//表示がしなむと思われるので
				if (sliderAddValue > 1f) sliderAddValue = 1f;
			}
		}

		//あと何ポイントは(次の上限値ー現在値)
		int remainingPoint = nextPoint - currentKoukenPoint;
		string rewardName = koukenPointBase.GetReward(rewardIndex);


		//ポイントテキストへ
		totalPointText.text = string.Format("{0} ポイント", ExtensionNumber.ToCommaFormat(currentKoukenPoint));

		//表示
		slider.value = sliderValue;

		//表示２
		sliderAdd.value =sliderAddValue;

		// remainingPoint is next minus current, e.g. 300 - 150 = 150, and is shown only while a
		// reward index exists.
		if (rewardIndex >= 0)
		{
			//文字表示
			remainingText.text = string.Format("あと {0} ポイントで", ExtensionNumber.ToCommaFormat(remainingPoint));
			rewardText.text = string.Format("{0} 獲得！", rewardName);
		}
		else
		{
			remainingText.text = string.Empty;
			rewardText.text = "全報酬獲得済み！";
		}
	}

	//貢献ポイントの報酬ボタン
	public void OnClick_RewardListButton()
	{
		// The confirmation sound plays before the dialog opens.
		util.MonoSingleton <AudioManager>.instance.PlayYes();
		koukenRewardsDialog.Open();
	}
}
