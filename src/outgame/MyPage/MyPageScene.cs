using UnityEngine;
using UnityEngine.UI;

namespace MyPage
{
    public class MyAnimationEvent : MonoBehaviour
    {
        [SerializeField] private MyPageResultAnimationPanel resultAnimationPanel;
        
        public void OnAnimationEnd()
        {
            this.resultAnimationPanel.AnimationEnd();
        }
    }
}
