/*
 * Writes the string passed to SetInformation into the serialized message label; the component
 * keeps no other state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubTitle : MonoBehaviour
{

	//=========================================================
	// Instance
	//=========================================================

	//** inspector
	[Header("Inspector")]
	[SerializeField]
	private Text message;

	//=========================================================
	// MonoBehaviour methods.
	//=========================================================

	public void SetInformation (string message)
	{
		this.message.text = message;
	}
}
