/*
 * Pulses the local X and Y scale between scaleMin and scaleMax, both multiplied by the scale
 * captured at Start. It uses linear iTween ScaleTo phases, each started by the previous phase's
 * oncomplete handler. A hold time of 0 skips that hold tween and goes straight to the next phase.
 * OnDestroy stops the tweens.
 */
using System.Collections;

using UnityEngine;


public class Expander : MonoBehaviour {

	public enum Sequence{
		ToBig,
		WaitBig,
		ToSmall,
		WaitSmall
	}

	public float bigTime = 0.2f;
	public float bigWaitTime = 0.0f;
	public float smallTime = 0.2f;
	public float smallWaitTime = 0.0f;
	public float scaleMin = 1.0f;
	public float scaleMax = 1.2f;

	public Sequence startSequence;

	protected Transform target;
	protected float orgScaleX;
	protected float orgScaleY;

	void Start(){
		this.target = this.gameObject.transform;
		// Captured once, so an original X of 2 with scaleMax 1.2 grows to 2.4. Z is never changed.
		this.orgScaleX = this.transform.localScale.x;
		this.orgScaleY = this.transform.localScale.y;

		if (this.startSequence == Sequence.ToBig){
			this.ActionToBig();
		}else if(this.startSequence == Sequence.WaitBig){
			this.ActionWaitBig();
		}else if(this.startSequence == Sequence.ToSmall){
			this.ActionToSmall();
		}else if(this.startSequence == Sequence.WaitSmall){
			this.ActionWaitSmall();
		}
	}

	void OnDestroy(){
		iTween.Stop(this.gameObject);
	}

	private void ActionToBig () {
		Hashtable hash = iTween.Hash("x", this.scaleMax * this.orgScaleX, "y", this.scaleMax * this.orgScaleY, "time", this.bigTime, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteToBig");
		iTween.ScaleTo(this.gameObject, hash);
	}

	private void OnCompleteToBig () {
		this.ActionWaitBig();
	}

	private void ActionWaitBig(){
		// With both hold times at 0 the loop alternates directly between growing and shrinking.
		if (this.bigWaitTime == 0)
		{
			this.ActionToSmall();
		}
		else
		{
			// The target equals the current scale, so this tween only waits bigWaitTime.
			Hashtable hash = iTween.Hash("x", this.scaleMax * this.orgScaleX, "y", this.scaleMax * this.orgScaleY, "time", this.bigWaitTime, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteWaitBig");
			iTween.ScaleTo(this.gameObject, hash);
		}
	}

	private void OnCompleteWaitBig () {
		this.ActionToSmall();
	}

	private void ActionToSmall () {
		Hashtable hash = iTween.Hash("x", this.scaleMin * this.orgScaleX, "y", this.scaleMin * this.orgScaleY, "time", this.smallTime, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteToSmall");
		iTween.ScaleTo(this.gameObject, hash);
	}

	private void OnCompleteToSmall () {
		this.ActionWaitSmall();
	}

	private void ActionWaitSmall(){
		if (this.smallWaitTime == 0)
		{
			this.ActionToBig();
		}
		else
		{
			Hashtable hash = iTween.Hash("x", this.scaleMin * this.orgScaleX, "y", this.scaleMin * this.orgScaleY, "time", this.smallWaitTime, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteWaitSmall");
			iTween.ScaleTo(this.gameObject, hash);
		}
	}

	private void OnCompleteWaitSmall () {
		this.ActionToBig();
	}
}
