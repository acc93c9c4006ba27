/*
 * Prepares the shared menu scene state when the practice scene loads.
 */
using UnityEngine;
using util;

public class PracticeScene : MonoBehaviour
{
    void Awake ()
    {
        GameManager.instance.InitMenuScene();
	}
}
