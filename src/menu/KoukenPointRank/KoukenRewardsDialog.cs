/*
 * Modal list of kouken rewards. Open scales the frame up from near zero and builds one cell per
 * reward on the first open only. Close scales the frame down, and iTween then calls
 * OnCompleteClose, which hides the object. Start builds the close tween settings, so it must have
 * run before Close is used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using response;
using common;

public class KoukenRewardsDialog : MonoBehaviour
{
	[Header("Inspectors")]
	[SerializeField]
	ScrollRect scrollRect;
	[SerializeField]
	GameObject frame;

	[Header("Prefabs")]
	[SerializeField]
	KoukenRewardCell koukenRewardCell;

	// 貢献ポイント報酬情報
	KoukenReward[] koukenRewards;

	//閉じるアニメ
	System.Collections.Hashtable closeAnimeHash;

	//閉じるボタンの複数回呼び出し防止用
	bool isClickLock;

	void Start()
	{
		// Cloning keeps the added completion keys out of the shared CLOSE_ANIME_HASH, which other
		// dialogs may also use.
		closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone () as System.Collections.Hashtable;
		closeAnimeHash.Add("oncompletetarget", gameObject);
		closeAnimeHash.Add("oncomplete", "OnCompleteClose");
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void Open()
	{
		// Resetting the lock lets the close button work again after each open.
		isClickLock = false;
		CreateData();
		gameObject.SetActive(true);

		frame.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		// Stopping first keeps a running close tween from carrying on over the opening one.
		iTween.Stop(frame);
		iTween.ScaleTo(frame, def.GameSystem.OPEN_ANIME_HASH);
	}

	/// <summary>
	/// ゲームユーザーとマスターから貢献ポイント報酬情報データを作成し、
	/// listに追加していく
	/// </summary>
	void CreateData()
	{
		//生成したらなにもしない
		if (koukenRewards != null) return;

		//現在の貢献でいんと
		int currentKoukenPoint = util.MonoSingleton <GameManager>.instance.koukenPointBase.KoukenPoint;
		//データ配列
		koukenRewards = util.MonoSingleton <GameManager>.instance.koukenPointBase.koukenRewards;
		//生成して放り込むっピ
		for(int i = 0; i < koukenRewards.Length; i++)
		{
			// Cells are built once, so reached states come from the points at the first open. A
			// reward counts as reached when current points are at least its kouken_point, and odd
			// indexes (second, fourth row) get the alternate flag.
			var koukenReward = koukenRewards[i];
			//プレハブ生成
			KoukenRewardCell cell = scrollRect.content.InstantiateChild<KoukenRewardCell>
																		(koukenRewardCell.gameObject);
			//情報渡す
			cell.SetInformation(koukenReward , currentKoukenPoint >= koukenReward.kouken_point, i % 2 == 1);
		}
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnClick_CloseButton()
	{
		// Further clicks are ignored until the next Open.
		if(isClickLock)
			return;
		isClickLock=true;

		util.MonoSingleton <AudioManager>.instance.PlayReturn();
		Close();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		iTween.Stop(frame);
		iTween.ScaleTo(frame, closeAnimeHash);
	}

	/// <summary>
	/// 閉じるアニメが終われば
	/// </summary>
	void OnCompleteClose()
	{
    	gameObject.SetActive(false);
	}
}
