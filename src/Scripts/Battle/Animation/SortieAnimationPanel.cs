/*
 * Shows the sortie panel for the selected party and dungeon. Open activates the panel, plays a
 * sound and fills the party number sprite and the message. It then starts an asynchronous load of
 * the party leader's portrait, which OnCompleteGetAB places into charaPort. AnimationEnd switches
 * to the MyPage sub-scene one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using def;

/// <summary>
/// 出撃アニメーションパネルクラス
/// </summary>
public class SortieAnimationPanel : MonoBehaviour 
{
	[Header ("Inspectors")]
	[SerializeField] private Image partyNum;
	[SerializeField] private Image charaPort;
	[SerializeField] private Text message;

	[Header ("Sources")]
	[SerializeField] private Sprite[] partyNums;

	[Header ("Prefabs")]
	public AssetBundleGetter assetBundleGetter;

	void Start () 
	{
	}

	/// <summary>
	/// アニメーション開始.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive( true );
		AudioManager.instance.PlaySE ( "se_0010", 0.0f );

        common.Party party = PartyDatabase.GetPartyData( GameManager.instance.selectPartyID );
        string partyName = def.defParty.GetPartyName( party.party_index );
		string dungeonName = DungeonDatabase.GetDungeonName( GameManager.instance.selectDungeonID );

		// party_index indexes partyNums directly, so the array needs a sprite for every party
		// index in use.
		partyNum.sprite = partyNums [ party.party_index ];

		message.text = partyName + "が" + dungeonName  + "に出撃しました";

		common.Character leader = PartyDatabase.GetPartyLeader ( GameManager.instance.selectPartyID );
		// With no leader the number and message are still shown, but no portrait load is started.
		if ( leader == null )
			return;

		// The getter is created as a child of this panel and calls OnCompleteGetAB when the load
		// finishes.
		AssetBundleGetter getter = Instantiate ( assetBundleGetter, transform );
		getter.Setup( def.AssetBundleType.chara_port, leader.asset_bundle_id.ToString(), OnCompleteGetAB );
	}

	/// <summary>
	/// アセットバンドル取得完了.
	/// </summary>
	/// <param name="o">O.</param>
	private void OnCompleteGetAB ( UnityEngine.Object o )
	{
		// A failed load or a missing charaPort leaves the portrait as it was.
		if ( o == null )
		{
			return;
		}

		if ( charaPort == null )
			return;

		charaPort.sprite = o as Sprite;
		charaPort.enabled = true;
	}

	public void AnimationEnd ()
	{
		Invoke ( "ChangeScene", 1.0f );
	}

	void ChangeScene()
	{
		GameManager.instance.ChangeSubScene( "MyPage" );
	}
}
