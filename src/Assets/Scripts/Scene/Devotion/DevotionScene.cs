/*
 * Sets up the menu scene on start and passes sub-scene changes on to GameManager.
 */
using UnityEngine;

public class DevotionScene : MonoBehaviour
{
		private void Start ()
		{
				GameManager.instance.InitMenuScene ();
		}

		/// <summary>
		/// シーン切り替え
		/// </summary>
		public void ChangeSubScene (string sceneName)
		{
				GameManager.instance.ChangeSubScene (sceneName);
		}
}
