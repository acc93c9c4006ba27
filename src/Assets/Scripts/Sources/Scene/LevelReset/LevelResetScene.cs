/*
 * Prepares the shared menu scene state when the level reset scene loads.
 */
using UnityEngine;
using util;

namespace LevelReset
{
    public class LevelResetScene : MonoBehaviour
    {
        #region MonoBehaviour methods

        void Awake()
        {
            GameManager.instance.InitMenuScene();
        }

        #endregion MonoBehaviour methods
    }
}
