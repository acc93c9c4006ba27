/*
 * Shows a party's number by setting image to sources[party_index]. The index must fall within
 * sources.
 */
using UnityEngine;

/// <summary>
/// 部隊を表す「壱・弐・参・肆・伍・陸・漆・捌・玖・拾」
/// </summary>
public class MyPagePartyNo : MonoBehaviour {
	public Sprite[] sources;
	public UnityEngine.UI.Image image;

	void Start () {
	
	}




	/// <summary>
	/// 部隊番号の画像をセット
	/// </summary>
	public void SetInformation(int party_index)
	{
		image.sprite = sources[party_index];
	}
}
