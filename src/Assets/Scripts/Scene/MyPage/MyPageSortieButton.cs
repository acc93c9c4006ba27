using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 出陣中の部隊にだけ押せる「帰還」「撤退」ボタン
/// </summary>
public class MyPageSortieButton : MonoBehaviour {
	[SerializeField]
	Button button = null;			// ボタン

	/// <summary>
	/// 押せるかどうかを設定
	/// </summary>
	/// <param name="isEnabled">true:押せる</param>
	public void SetEnabled(bool isEnabled)
	{
		button.interactable = isEnabled;
	}
}
