/*
 * A frame-by-frame flag animation on one UI Image. SetInfomation picks a frame set and an
 * interval. AnimationStart shows the image, and Update then advances one frame each interval;
 * AnimationEnd stops on frame 0. GetFrames returns an empty array for an out-of-range type, and in
 * that case the sprite is left unchanged.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 旗を振るコマ送りアニメーション。
/// 旗の種類（色）ごとのコマ画像を、設定した間隔で順に切り替える。
/// </summary>
public class FlagAnimation : MonoBehaviour {

	/// <summary>
	/// 旗1種類分のコマ画像
	/// </summary>
	[Serializable]
	public class FlagSprites {
		public Sprite[] frames;
	}

	[Header("Inspector")]
	[SerializeField]
	private Image flagImage;

	[SerializeField]
	private FlagSprites[] flagTypes;

	protected int flagType;			// 旗の種類
	/// <summary>
	/// Used until SetInfomation is called; a value of zero or less stops Update from advancing.
	/// </summary>
	protected float interval = 0.1f;	// 1コマの秒数
	protected int frameIndex;
	protected float elapsedTime;
	protected bool isPlaying;

	/// <summary>
	/// 旗の種類とコマ送りの間隔を設定する
	/// </summary>
	/// <param name="type">旗の種類</param>
	/// <param name="interval">1コマの秒数</param>
	public void SetInfomation(int type, float interval){
		this.flagType = type;
		this.interval = interval;
		this.frameIndex = 0;
		this.elapsedTime = 0f;
		this.SetSprite();
	}

	/// <summary>
	/// 旗を振り始める（表示もする）
	/// </summary>
	public void AnimationStart(){
		this.SetDisplay(true);
		this.isPlaying = true;
		this.elapsedTime = 0f;
	}

	/// <summary>
	/// 旗を降ろす（最初のコマで止める）
	/// </summary>
	public void AnimationEnd(){
		this.isPlaying = false;
		this.frameIndex = 0;
		this.SetSprite();
	}

	/// <summary>
	/// 旗の表示・非表示
	/// </summary>
	public void SetDisplay(bool isDisplay){
		this.flagImage.enabled = isDisplay;
	}

	void Update(){
		if (!this.isPlaying || this.interval <= 0f){
			return;
		}
		this.elapsedTime += Time.deltaTime;
		if (this.elapsedTime < this.interval){
			return;
		}
		// Subtracting keeps the overshoot: with interval 0.1 and elapsed 0.13, the next frame
		// comes 0.07 seconds later. Only one frame advances per Update, even after a long stall.
		this.elapsedTime -= this.interval;

		Sprite[] frames = this.GetFrames();
		if (frames.Length > 0){
			// Wraps around: with 4 frames, index 3 goes to 0.
			this.frameIndex = (this.frameIndex + 1) % frames.Length;
		}
		this.SetSprite();
	}

	private Sprite[] GetFrames(){
		if (this.flagTypes == null || this.flagType < 0 || this.flagType >= this.flagTypes.Length || this.flagTypes[this.flagType].frames == null){
			return new Sprite[0];
		}
		return this.flagTypes[this.flagType].frames;
	}

	private void SetSprite(){
		Sprite[] frames = this.GetFrames();
		// Leaves the current sprite in place when the frame set is empty.
		if (this.frameIndex < frames.Length){
			this.flagImage.sprite = frames[this.frameIndex];
		}
	}
}
