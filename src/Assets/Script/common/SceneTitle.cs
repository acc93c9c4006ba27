/*
 * Writes the name passed to SetInformation into the serialized sceneNameText label; the component
 * keeps no other state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneTitle : MonoBehaviour
{

	//=========================================================
	// Instance
	//=========================================================

	//** inspector
	[Header("Inspector")]
	[SerializeField]
	private Text sceneNameText;

	//=========================================================
	// MonoBehaviour methods.
	//=========================================================

	public void SetInformation (string name)
	{
		sceneNameText.text = name;
	}
}
