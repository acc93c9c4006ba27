/*
 * Shows the initial class skills of a character in a panel that slides up with iTween and slides
 * down to close. On the first Open, Init caches the container's resting y and both tween settings.
 * The close tween ends in OnCompleteClose, which deactivates the object.
 */
using System.Collections;
using mst;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラスキル詳細ビューのクラス
/// </summary>
public class CharaSkillDialog : MonoBehaviour
{
	[Header ("Inspectors")]
	[SerializeField] private GameObject container;
	[SerializeField] private SkillCell [] skillCells;

	private float defaultY;
	private Hashtable openAnimeHash;
	private Hashtable closeAnimeHash;
	private bool isInit;

	void Start () 
	{
	}

	// 初期化処理.
	private void Init()
	{
		// Runs once, so defaultY is the resting height read on the first Open, before any slide
		// has moved the container.
		if ( isInit ) return;
		isInit = true;

		defaultY = container.transform.localPosition.y;

		openAnimeHash = iTween.Hash
		(
			"y", defaultY,
			"time", 0.4f,
			"islocal", true
		);
		closeAnimeHash = iTween.Hash
		(
			"y", defaultY - 600.0f,
			"time", 0.32f,
			"islocal", true,
			"oncompletetarget", gameObject,
			"oncomplete", "OnCompleteClose"
		);
	}

	/// <summary>
	/// キャラクター固有クラススキルを表示します。
	/// </summary>
	/// <param name="character">キャラ情報</param>
	public void Open(common.Character character)
	{
		Init();

		// Cellを消去
		for(int i = 0; i < skillCells.Length; i++)
		{
			// Every cell is hidden first, so cells left over from the previous character do not
			// stay visible.
			skillCells[i].gameObject.SetActive(false);
		}

		common.ClassSkill [] classSkills = CharacterDatabase.GetInitClassSkills( character );

		if ( classSkills == null || classSkills.Length == 0 )
		{
			// With no skills, only cell 0 is given the empty state.
			skillCells[ 0 ].SetEmpty();
		}
		else
		{
			for ( int i = 0; i < classSkills.Length; i++ )
			{
				// Cell i shows skill i in the order GetInitClassSkills returns them.
				skillCells[ i ].SetInformation ( classSkills [ i ] );
			}
		}

		// ビューの表示
		gameObject.SetActive(true);
		// The container starts 600 units below its resting y, the same point where the close tween
		// ends, then rises to defaultY over 0.4 seconds.
		container.transform.SetPositionY ( defaultY - 600.0f );

		// Stopping running tweens first keeps an unfinished close from calling OnCompleteClose
		// after the dialog reopens.
		iTween.Stop(container);
		iTween.MoveTo(container, openAnimeHash);
	}

	/// <summary>
	/// 戻るボタンを押した時に実行
	/// </summary>
	public void OnClick_Return()
	{
		AudioManager.instance.PlayReturn();
		Close();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		iTween.Stop(container);
		// Slides down 600 units over 0.32 seconds, and only then does OnCompleteClose deactivate
		// the dialog.
		iTween.MoveTo(container, closeAnimeHash);
	}

	/// <summary>
	/// 閉じる完了時イベント
	/// </summary>
	private void OnCompleteClose()
	{
		// 戻るボタンが押せないように
		gameObject.SetActive(false);
	}
}
