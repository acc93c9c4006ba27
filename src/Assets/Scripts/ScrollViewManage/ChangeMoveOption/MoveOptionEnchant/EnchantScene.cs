/*
 * Runs the game manager's menu-scene setup when this object awakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnchantScene : MonoBehaviour {
	void Awake(){
		GameManager.instance.InitMenuScene();
	}
}
