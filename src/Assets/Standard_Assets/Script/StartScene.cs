/*
 * Drives the start scene. Start plays the title BGM, picks the first party, clears the
 * remaining-time text and posts a request to the KOUKEN_GET URL. The rest of the setup happens in
 * MypageGetCallback when the response arrives: it rebuilds GameManager's point data, copies the
 * beginner flag and refreshes the gacha shop count. It then fills the remaining time, the
 * per-series progress sliders, the reward list and the navigator. The start button then routes to
 * the continuation bonus, MyPage or Capture scene depending on saved state.
 */
using UnityEngine;
using UnityEngine.UI;
using common;
using System.Text.RegularExpressions;

public class StartScene : MonoBehaviour {
	#region インスペクタ変数
	[Header("Inspectors")]
	[SerializeField]
	AudioClip title;
	[SerializeField]
	common.Navigator navigator;
	[SerializeField]
	DungeonSeriesSet[] dungeonSeriesSet;
	[SerializeField]
	Text remainingTimeText;	// 剣豪終了時刻
	[SerializeField]
	KoukenInfoGroup koukenInfoGroup;

	[Header("Prefabs")]
	[SerializeField]
	KoukenRewardCell koukenRewardCell;
	#endregion

	#region 初期化
	void Start()
	{
		// BGM再生
		util.MonoSingleton<AudioManager>.instance.PlayBGM(title);

		// 初期PartyID指定
		util.MonoSingleton<GameManager>.instance.selectPartyID = PartyDatabase.GetFirstPartyID();

		// 表示初期化
		remainingTimeText.text = string.Empty;

		// マイページ情報取得
		util.MonoSingleton<HttpManager>.instance
			.Post(URL.KOUKEN_GET, new send.SendBase(), MypageGetCallback);
	}

	/// <summary>
	/// マイページ情報取得のjsonを受け取った後、初期設定
	/// </summary>
	/// <param name="json"></param>
	void MypageGetCallback(string json)
	{
		Debug.Log(json);

		response.response_KoukenGet rsp;

		// 戻り値判定
		if (!util.ResponseHelper.CheckResponse(json, out rsp, util.MonoSingleton<DialogManager>.instance.modalDialog))
		{
			// On a failed response the busy flag is cleared and none of the setup below runs.
			if (util.MonoSingleton<GameManager>.instance.isChangeSceneBusy)
			{
				util.MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
			}
			return;
		}

		// 剣豪ptデータのリセット
		util.MonoSingleton<GameManager>.instance.koukenPointBase.Reset();

		// 剣豪の報酬リストを取得
		if (rsp.kouken_season != null)
		{
			// Rewards are loaded only when the response has a season; the point data is rebuilt
			// either way, after the Reset above.
			util.MonoSingleton<GameManager>.instance.koukenPointBase.SetupRewards(rsp.kouken_season.reward);
		}

		// 剣豪ptデータの作成
		util.MonoSingleton<GameManager>.instance.koukenPointBase.UpdateKoukenPointBase(
			rsp.kouken_point,
			rsp.trn_dungeon_kouken
		);

		util.MonoSingleton<GameManager>.instance.isBeginner = rsp.beginner_flg.ToBool();
		util.MonoSingleton<MenuManager>.instance.UpdateGachashopCount();

		// 有効期限の表示
		SetRemainingTime(rsp);

		// 剣豪Ptを表示
		SetKoukenPt(rsp);

		// 剣豪の報酬一覧を設定
		koukenInfoGroup.SetInformation(0);

		//Navigatorの設定
		SetNavigator();
	}

	/// <summary>
	/// 有効期限の表示
	/// </summary>
	/// <param name="rsp">Rsp.</param>
	void SetRemainingTime(response.response_KoukenGet rsp)
	{
		// A null season or any other exception lands in the catch and blanks the text.
		try
		{

			string remainingTime = ExtensionDateTime.GetRemainingTime(rsp.kouken_season.End_datetime);
			// Everything up to the end of the first run of digits is wrapped in a size-60 rich
			// text tag, so 12abc becomes <size=60>12</size>abc. With no digits the match is empty,
			// and the whole string follows an empty size tag.
			Match m = Regex.Match(remainingTime, "\\d+");
	
			remainingTimeText.text = "<size=60>" + remainingTime.Substring(0, m.Index + m.Length) + "</size>";
			remainingTimeText.text += remainingTime.Substring(m.Index + m.Length);
	
		}
		catch
		{
			remainingTimeText.text = string.Empty;
		}
	}

	/// <summary>
	/// 剣豪ptを表示
	/// </summary>
	/// <param name="rsp">Rsp.</param>
	void SetKoukenPt(response.response_KoukenGet rsp)
	{
		//通常シリーズを抽出しそれぞれの進捗を表示、現状HD以外なので、HDが入ってきたらNomalDungeonSerieseに変更
		int[] series = DungeonDatabase.GetNormalDungeonSerieses();

		// Slider i shows series[i], so dungeonSeriesSet needs at least as many entries as there
		// are normal series.
		for (int i = 0; i < series.Length; i++)
		{
			float seriesPercent = util.MonoSingleton<GameManager>.instance.koukenPointBase.GetSeriesPercent(series[i]);
			dungeonSeriesSet[i].SetInformation(seriesPercent);
		}

		//Response受け取り後に取得、所属ダンジョンのPt満点状態で一回もリザルトを受けないと取得できないのでここに
		util.MonoSingleton<GameManager>.instance.koukenPointBase.MaxKoukenPoint = rsp.MaxKoukenPoint;
	}

	/// <summary>
	/// Navigatorを設定
	/// </summary>
	void SetNavigator()
	{
		mst.mst_Character character = NavigatorDatabase.GetRandomPartyLeader();

		// Without a party leader the busy flag is cleared and the navigator is left unset.
		if (character == null)
		{
			if (util.MonoSingleton<GameManager>.instance.isChangeSceneBusy)
			{
				util.MonoSingleton<GameManager>.instance.isChangeSceneBusy = false;
			}
			return;
		}

		navigator.navigatorPlace = def.NavigatorPlace.Start;
		navigator.SetInformation(character);
	}
	#endregion

	#region タップ
	/// <summary>
	/// "スタートボタンを押した場合の処理"
	/// </summary>
	public void OnClick_StratButton()
	{
		util.MonoSingleton<AudioManager>.instance.PlaySE("se_0004", 0f);
		// Without the continuation bonus flag, an empty local capture-character table goes to
		// MyPage and a non-empty one goes to the Capture sub scene.
		if (!PlayerPrefsHelper.IsContinuationBonus)
		{
			if (local.local_capture_characters.GetDatabaseCount() == 0)
			{
				util.MonoSingleton<GameManager>.instance.ChangeScene("MyPage", false);
			} else {
				util.MonoSingleton<GameManager>.instance.ChangeSubScene("Capture");
			}
		}
		else
		{
			//"コンティニューボーナス画面"に切り替える
			util.MonoSingleton<GameManager>.instance.ChangeScene("ContinuationBonus", false);
		}
	}
	#endregion
}
