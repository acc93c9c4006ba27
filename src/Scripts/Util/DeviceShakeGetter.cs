/*
 * Reports a device shake by subtracting a low-pass average of the accelerometer from each frame's
 * reading. When the squared difference reaches the squared threshold and at least a second has
 * passed since the last accepted shake, the callback runs. ShakeEmulate stamps the current time,
 * which makes real shakes ignored for the next second.
 */
using UnityEngine;
using System;

public class DeviceShakeGetter : MonoBehaviour {
	public float accelerometerUpdateInterval = 1.0f / 60.0f;
	public float lowPassKernelWidthInSeconds = 1.0f;
	public float shakeDetectionThreshold = 2.0f;

	private float lowPassFilterFactor;
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;
	private float keepTime;
	private Action callback;

	// Use this for initialization
	void Start () {
		// A DeviceShake preference of 0 disables the component, so Update never runs.
		if(PlayerPrefsHelper.DeviceShake == 0){
			enabled = false;
		}
		// With the defaults, 1/60 divided by 1 is about 0.0167, so the average moves about 1.7%
		// toward each reading.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		// Squared once here so Update can compare against sqrMagnitude; the default 2 becomes 4.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
	}

	public void SetCallback (Action callback){
		this.callback = callback;
	}

	//Sceneによって、コントローラーのボタンでも振れたものとした方がよい
	public void ShakeEmulate(){
		keepTime = Time.time;
	}

	// Update is called once per frame
	void Update () {
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue;

		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
		{
			CheckShake();
		}
	}

	void CheckShake()
	{
		float timeSpan = Time.time - keepTime;
		if (timeSpan < 1.0f)
		{
			return;
		}
		keepTime = Time.time;

		if (callback != null) callback();
	}
}
