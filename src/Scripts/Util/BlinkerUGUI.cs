/*
 * Makes a Graphic blink by cycling its alpha through four iTween ValueTo phases: fade up to
 * alphaMax, hold, fade down to alphaMin, hold, and repeat. Each phase's oncomplete handler starts
 * the next phase. OnUpdate writes every tweened value into currentAlpha and the Graphic's color.
 * startSequence selects the first phase and its starting alpha, and OnDestroy stops the tweens on
 * this GameObject.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UnityEngine.UI.Graphic継承クラスの点滅演出。
/// </summary>
[RequireComponent (typeof(Graphic))]
public class BlinkerUGUI : MonoBehaviour {

	/// <summary>
	/// Phases run in this order and wrap from WaitOut back to ToIn.
	/// </summary>
	public enum Sequence{
		ToIn,
		WaitIn,
		ToOut,
		WaitOut
	}

	public float inTime = 1.0f;
	public float inWaitTime = 0.2f;
	public float outTime = 1.0f;

	public float outWaitTime = 0.2f;

	public float alphaMin = 0.0f;
	public float alphaMax = 1.0f;

	public Sequence startSequence;


	protected Graphic target;
	protected float currentAlpha;

	protected Sequence currentSequence;

	void Start(){
		// Fetched before the first SetColor; RequireComponent ensures a Graphic is present.
		this.target = this.GetComponent<Graphic>();
		if (this.startSequence == Sequence.ToIn){
			this.currentAlpha = this.alphaMin;
			this.ActionToIn();
		}else if(this.startSequence == Sequence.WaitIn){
			this.currentAlpha = this.alphaMax;
			this.ActionWaitIn();
		}else if(this.startSequence == Sequence.ToOut){
			this.currentAlpha = this.alphaMax;
			this.ActionToOut();
		}else if(this.startSequence == Sequence.WaitOut){
			this.currentAlpha = this.alphaMin;
			this.ActionWaitOut();
		}
	}

	void OnDestroy(){
		iTween.Stop(this.gameObject);
	}

	private void ActionToIn () {
		this.SetColor();
		// iTween calls OnUpdate and the oncomplete handlers by their string names, so renaming
		// those methods breaks the loop. ToIn starts from currentAlpha; the other phases start
		// from fixed bounds.
		Hashtable hash = iTween.Hash("from", this.currentAlpha, "to", this.alphaMax, "time", this.inTime, "onupdate", "OnUpdate", "oncomplete", "OnCompleteToIn");
		iTween.ValueTo(this.gameObject, hash);
	}

	private void OnUpdate (float value) {
		this.currentAlpha = value;
		this.SetColor();
	}

	private void OnCompleteToIn () {
		this.ActionWaitIn();
	}

	private void ActionWaitIn(){
		this.SetColor();
		// From equals to, so this tween only waits inWaitTime while holding alphaMax.
		Hashtable hash = iTween.Hash("from", this.alphaMax, "to", this.alphaMax, "time", this.inWaitTime, "onupdate", "OnUpdate", "oncomplete", "OnCompleteWaitIn");
		iTween.ValueTo(this.gameObject, hash);
	}

	private void OnCompleteWaitIn () {
		this.ActionToOut();
	}

	private void ActionToOut () {
		this.SetColor();
		Hashtable hash = iTween.Hash("from", this.alphaMax, "to", this.alphaMin, "time", this.outTime, "onupdate", "OnUpdate", "oncomplete", "OnCompleteToOut");
		iTween.ValueTo(this.gameObject, hash);
	}

	private void OnCompleteToOut () {
		this.ActionWaitOut();
	}

	private void ActionWaitOut(){
		this.SetColor();
		Hashtable hash = iTween.Hash("from", this.alphaMin, "to", this.alphaMin, "time", this.outWaitTime, "onupdate", "OnUpdate", "oncomplete", "OnCompleteWaitOut");
		iTween.ValueTo(this.gameObject, hash);
	}

	private void OnCompleteWaitOut () {
		this.ActionToIn();
	}

	private void SetColor(){
		Color tmpCol = this.target.color;
		// Keeps the RGB values and replaces only alpha.
		this.target.color = new Color(tmpCol.r, tmpCol.g, tmpCol.b, 1.0f * this.currentAlpha);
	}


}
