/*
 * Shows the time left in the time-limited battlefield on a board and hides the board once the time
 * runs out. LimitDungeonTime polls GameManager every half second, clamps negative values to zero
 * and writes minutes and seconds through SetInformation(string). At zero it waits briefly,
 * deactivates the object and ends. OnEnable and SetInformation(Boardtype) both stop running
 * coroutines before they start the loop, so only one countdown runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyPage
{
    public class MyPageBoard : MonoBehaviour
    {
        public Text text;

        private void Start()
        {

        }
    
        private void OnEnable()
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }

            StopAllCoroutines();
            StartCoroutine(LimitDungeonTime());
        }
    
        public void SetInformation(Boardtype boardtype)
        {
            this.gameObject.SetActive(true);

            StopAllCoroutines();

            StartCoroutine(LimitDungeonTime());
        }
    
        public void SetInformation(string message)
        {
            this.gameObject.SetActive(true);
            this.text.text = message;
        }

        //条件でダンジョンバナー出現、時限戦場終了時刻を過ぎた場合にダンジョンバナーをオフ
        private IEnumerator LimitDungeonTime()
        {
            while (true)
            {
                long secondsLeft = GameManager.instance.GetSecondsLeftTimelimitDungeonStartDateTime();
                if (secondsLeft <= 0)
                {
                    secondsLeft = 0;
                }

                TimeSpan ts = TimeSpan.FromSeconds(secondsLeft);
                // Only the Minutes and Seconds parts are printed, so hours drop out: 3725 seconds
                // shows as 02:05.
                this.SetInformation($"時限戦場\n終了まで\n{ts.Minutes:00}:{ts.Seconds:00}");

                if (secondsLeft == 0)
                {
                    yield return def.Time.WAIT_FOR_SECOND_0_1;
                    this.gameObject.SetActive(false);
                    yield break;
                }

                yield return def.Time.WAIT_FOR_SECOND_0_5;
            }
        }

    }
}
