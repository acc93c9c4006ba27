/*
 * Shows a name in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckFarewell : MonoBehaviour
{

		[SerializeField]
		private Text nameText;

		public void SetInformation (string name)
		{
				nameText.text = name;
		}
}
