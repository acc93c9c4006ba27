/*
 * Bobs the object up and down on a sine wave around the local position captured in OnEnable.
 */
using System;

using UnityEngine;


/// <summary>
/// 上下にふわふわと揺らす演出。
/// 有効にした時の位置を中心に揺らす（位置を直接設定する間は無効にしておく）。
/// </summary>
public class Floater : MonoBehaviour {

	public float amplitude = 8.0f;		// 揺れ幅
	public float period = 2.0f;			// 一往復の秒数

	protected Vector3 orgPosition;
	protected float elapsedTime;

	void OnEnable(){
		this.orgPosition = this.transform.localPosition;
		this.elapsedTime = 0f;
	}

	void Update(){
		if (this.period <= 0f){
			return;
		}
		this.elapsedTime += Time.deltaTime;
		// offset = amplitude × sin(2π·t/period). With the defaults 8 and 2, t=0.5 gives +8 and
		// t=1.5 gives −8.
		float offset = this.amplitude * (float)Math.Sin(2.0 * Math.PI * this.elapsedTime / this.period);
		this.transform.localPosition = new Vector3(this.orgPosition.x, this.orgPosition.y + offset, this.orgPosition.z);
	}
}
