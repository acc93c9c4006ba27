/*
 * Fills a character status panel from a common.Character. setParameter starts an asset bundle load
 * of the portrait, then sets the name, the rarity badge and twelve text fields. The portrait
 * appears later, when OnCompleteGetAB receives the sprite. Stats equal to their maximum are drawn
 * in the max colour and the rest in the normal colour.
 */
using UnityEngine;
using UnityEngine.UI;
using common;

//キャラクターのステータスを表示するscript
public class StatusPanel : MonoBehaviour {
	#region インスペクタ変数
	[SerializeField]
	public AssetBundleGetter assetBundleGetter;
	[SerializeField]
	Image imgCharacter;
	[SerializeField]
	Text textCharacter;
	[SerializeField]
	Image imgRarityCharacter;
	/// <summary>
	/// Needs at least twelve entries: level, next exp, eight stats, organization and thought.
	/// </summary>
	[SerializeField]
	Text[] textParameter;

	/// <summary>
	/// Indexed by rare - 1, so rare 1 uses the first sprite.
	/// </summary>
	[SerializeField]
	Sprite[] spriteRarityCharacter;
	#endregion

	/// <summary>
	/// キャラクターステータス情報反映
	/// </summary>
	/// <param name="c">C.</param>
	public void setParameter(common.Character c)
	{
		//画像読み込み
		AssetBundleGetter abg = Instantiate(assetBundleGetter, transform);
		// A new AssetBundleGetter is instantiated under this panel on each call.
		abg.Setup(def.AssetBundleType.chara_port,c.asset_bundle_id.ToString(), (o) => { OnCompleteGetAB(o); } );

		// 名前
		textCharacter.text = c.name;

		// レアリティ
		imgRarityCharacter.sprite = spriteRarityCharacter[c.rare - 1];

		//色を白にする
		for (int i = 0; i < textParameter.Length; i++)
		{
			// All colours are reset first, so stats that were at their maximum on an earlier call
			// do not keep the max colour.
			textParameter[i].color = def.GameSystem.COLOR_PARAM_NORMAL;
		}

		// パラメータ
		textParameter[ 0] .text = c.level.ToString();
		textParameter[ 1] .text = c.NextExp;
		textParameter[ 2] .text = c.hp.ToCommaFormat();
		// For example, hp 50 with max_hp 50 is shown in COLOR_PARAM_MAX.
		if( c.hp == c.max_hp ){
			textParameter[2].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 3] .text = c.str.ToCommaFormat();
		if( c.str == c.max_str ){
			textParameter[3].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 4] .text = c.dex.ToCommaFormat();
		if( c.dex == c.max_dex ){
			textParameter[4].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 5] .text = c.pie.ToCommaFormat();
		if( c.pie == c.max_pie ){
			textParameter[5].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 6] .text = c.vit.ToCommaFormat();
		if( c.vit == c.max_vit ){
			textParameter[6].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 7] .text = c.@int.ToCommaFormat();
		if( c.@int == c.max_int ){
			textParameter[7].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 8] .text = c.agi.ToCommaFormat();
		if( c.agi == c.max_agi ){
			textParameter[8].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		textParameter[ 9] .text = c.luk.ToCommaFormat();
		if( c.luk == c.max_luk ){
			textParameter[9].color = def.GameSystem.COLOR_PARAM_MAX;
		}
		// If the master lookup returns null, the label keeps its previous text.
		mst.mst_Organization mstOrganization = CharacterDatabase.GetMstOrganization( c.organization_id );
		if( mstOrganization != null ){
			textParameter[10].text = mstOrganization.name;
		}
		mst.mst_Thought mstThought = CharacterDatabase.GetMstThought( c.thought_id );
		if( mstThought != null ){
			textParameter[11].text = mstThought.name;
		}
	}

	// アセットバンドル取得完了時処理
	void OnCompleteGetAB(Object o)
	{
		// A null result leaves the image unchanged.
		if (o == null)
		{
			return;
		}
		imgCharacter.sprite = o as Sprite;
		imgCharacter.enabled = true;
	}
}
