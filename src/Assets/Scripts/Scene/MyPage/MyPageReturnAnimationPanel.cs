/*
 * Shows a return or wipe-out message for the selected party after a dungeon run, plays the return
 * animation, and then calls the stored callback. Open has to run first, because it fills the text,
 * saves the callback and starts PlayAnimation, which reads that callback once the animation has
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using response;

namespace MyPage
{
	/// <summary>
	/// 帰還アニメーションパネル
	/// </summary>
	public class MyPageReturnAnimationPanel : MonoBehaviour {
        [Header("Inspectors")]
        [SerializeField]
        MyPagePartyNo partyNo = null;                   // 部隊番号
        [SerializeField]
        Text message = null;                            // 帰還メッセージ
        [SerializeField]
        Animation returnAnimation = null;               // 帰還アニメーション

        System.Action callback;                         //アニメーション終了後のゲームフローのためのコールバック

        /// <summary>
        /// パネルを開きます.
        /// </summary>
        public void Open(dungeon_result dungeonResult, int mst_dungeon_id, System.Action callback)
	{
            this.callback = callback;

            common.Party party = PartyDatabase.GetPartyData(GameManager.instance.selectPartyID);
            // If no party matches selectPartyID, the party number icon is left as it was and the
            // message starts with an empty name.
            string partyName = string.Empty;
            if (party != null)
            {
                partyNo.SetInformation(party.party_index);
                partyName = def.defParty.GetPartyName(party.party_index);
            }
            string dungeonName = DungeonDatabase.GetDungeonName(mst_dungeon_id);

            // 全滅か帰還か
            int reasonNo;
            // A reason_no that does not parse leaves reasonNo at 0, which is then compared like
            // any other value.
            int.TryParse(dungeonResult.result_data.reason_no, out reasonNo);
            if (reasonNo == (int)dungeon_result.ReasonType.AllDead)
            {
                message.text = partyName + "が" + dungeonName + "で全滅しました";
            }
            else
            {
                message.text = partyName + "が" + dungeonName + "から帰還しました";
            }

            // The panel is activated before StartCoroutine because Unity cannot start a coroutine
            // on an inactive GameObject.
            gameObject.SetActive(true);
            StartCoroutine(PlayAnimation());
	}

	/// <summary>
	/// アニメーションを再生し、終わったらコールバックを呼び出します.
	/// </summary>
	IEnumerator PlayAnimation()
	{
            returnAnimation.Play();
            // Waits one frame, then checks isPlaying each frame until the animation stops.
            yield return null;

            while (returnAnimation.isPlaying)
            {
                yield return null;
            }

            if (callback != null) callback();
	}
	}
}
