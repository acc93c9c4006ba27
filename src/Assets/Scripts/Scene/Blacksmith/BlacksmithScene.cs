/*
 * Scene component that initialises the menu scene on Awake.
 */
using UnityEngine;
using util;

public class BlacksmithScene : MonoBehaviour{
		private void Awake() {
			MonoSingleton<GameManager>.instance.InitMenuScene();
		}

		private void Start() {
		}
}
