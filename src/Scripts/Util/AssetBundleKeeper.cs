/*
 * Static caches of sprites that other code fills with Add methods and reads with Get methods.
 * There are separate dictionaries for character icons, item icons, supply icons and battle-field
 * list images, plus a single battle-field top sprite. Add ignores an existing key, so the first
 * sprite stored wins until the matching Clear method empties that cache. When character, item or
 * supply lookups miss, they return a "no image" sprite loaded lazily from Resources. Battle-field
 * lookups that miss return null.
 */
using UnityEngine;
using System.Collections.Generic;
using common;
using mst;
using def;

/// <summary>
/// AssetBundleに含まれている「User.cs」で出てくるデータのアイコン・画像などを保管する
/// 保持するアイコンは以下：
/// ・キャラ・ペットのアイコン
/// ・装備品・アイテムのアイコン
/// </summary>
public class AssetBundleKeeper {

	//キャラのアイコンは、mst_character.idに対応
	private static Dictionary<int,Sprite> charaIconDict = new Dictionary<int, Sprite>();
	//プレイヤーの持ち物（武器、鎧、アイテム、ペットまで）のアイコンは、mst_equipment.asset_bundle_id(all00)に対応
	private static Dictionary<int,Sprite> itemIconDict = new Dictionary<int, Sprite>();
	//光源のアイコンは、mst_supply.asset_bundle_idに対応
	private static Dictionary<int,Sprite> supplyIconDict = new Dictionary<int, Sprite>();
	//バトルフィールドページのリスト画像
	private static Dictionary<int,Sprite> battleFieldListDict = new Dictionary<int, Sprite>();

	/// <summary>
	/// Loaded from Resources on first use and reused afterwards.
	/// </summary>
	private static Sprite charaIconNoimage;

	private static Sprite itemIconNoimage;

	private static Sprite battleFieldTop; //バトルフィールドページの上記アイキャッチ文字列


	public AssetBundleKeeper () {
	}

	//CHARACTER

	public static void ClearCharaIcon(){
		charaIconDict.Clear();
	}

	/// <summary>
	/// A second sprite for the same id is ignored rather than replacing the first.
	/// </summary>
	public static void AddCharaIcon(int mst_character_id, Sprite sprite){
		if(!charaIconDict.ContainsKey(mst_character_id)){
			charaIconDict.Add(mst_character_id,sprite);
		}
	}

	/// <summary>
	/// Keys are whatever was passed to AddCharaIcon; both object overloads pass the character's mst
	/// id.
	/// </summary>
	public static Sprite GetCharaIcon(int asset_bundle_id){
		if(charaIconDict.ContainsKey(asset_bundle_id)){
			return charaIconDict[asset_bundle_id];
		}else{
			return GetCharaIconNoimage();
		}
	}
	
	public static Sprite GetCharaIcon(Character c){
		if (c == null){
			return GetCharaIconNoimage();
		}
		
		return GetCharaIcon(c.mst_character_id);
	}public static Sprite GetCharaIcon(mst_Character c)
	{
		if (c == null)
		{
			return GetCharaIconNoimage();
		}
		else
		{
			return GetCharaIcon(c.id);
		}
	}

	private static Sprite GetCharaIconNoimage(){

		// The Unity object bool test is false for a null or destroyed sprite, so the fallback is
		// reloaded in either case.
		if(!charaIconNoimage){
			charaIconNoimage = Resources.Load<Sprite>("Chara/chara_icon_00000");
		}
		return charaIconNoimage;
		
	}

	//ITEM ICON

	public static void ClearIcon(){
		itemIconDict.Clear();
	}
	
	public static void AddIcon(int asset_bundle_id, Sprite sprite){
		if(!itemIconDict.ContainsKey(asset_bundle_id)){
			itemIconDict.Add(asset_bundle_id,sprite);
		}
	}
	
	public static Sprite GetIcon(int asset_bundle_id){
		// An id of 0 means no icon and goes straight to the fallback.
		if(asset_bundle_id == 0){
			return GetIconNoimage();
		}
		if(itemIconDict.ContainsKey(asset_bundle_id)){
			return itemIconDict[asset_bundle_id];
		}else{
			return GetIconNoimage();
		}
	}
	
	//装備、武器、アイテム
	public static Sprite GetIcon(Goods goods)
	{
		int assetBundleId = goods.asset_bundle_id;
		//装備データにアイコンが設定されている場合はそのデータを使う
		if (assetBundleId > 0)
		{
			return GetIcon(assetBundleId);
		}
		//装備データにアイコンが設定されていない場合は、アイテムの種類とレアリティからアイコンを判別する
		else
		{
			// Builds a decimal string, then parses it. An Item gives "00401", i.e. 401. A Weapon
			// with category 5 and rare 3 gives "00"+"1"+"5"+"2", i.e. 152. A Guard with type 0 and
			// rare 4 gives 202. An Accessory with rare 1 gives 301.
			string iconId = "00";
			if(goods is Item)
			{
				//アイテム固定
				iconId += 401;
			}
			else
			{
				//武器 or 防具 or アクセサリ（装飾品）のうち分岐
				if (goods is Weapon)
				{
					iconId += 1; //固定値
					iconId += (goods as Weapon).category; //1*X ex)10,15ならまとめて10
				}
				else if (goods is Guard)
				{
					iconId += 2; //固定値
					iconId += (goods as Guard).type; //2*X ex)20,25ならまとめて20
				}
				else if (goods is Accessory)
				{
					iconId += 30; //30は決め打ち
				}
				
				//レアリティは共通
				iconId += Mathf.CeilToInt((goods as Equipment).rare / 2f);
			}

			return GetIcon(int.Parse(iconId));
		}
	}
	
	private static Sprite GetIconNoimage(){
		if(!itemIconNoimage){
			itemIconNoimage = Resources.Load<Sprite>("Icon/icon_00004");
		}
		return itemIconNoimage;
	}

	// SUPPLY ICON

	public static void ClearSupplyIcon(){
		supplyIconDict.Clear();
	}

	public static void AddSupplyIcon(int asset_bundle_id, Sprite sprite){
		if(!supplyIconDict.ContainsKey(asset_bundle_id)){
			supplyIconDict.Add(asset_bundle_id,sprite);
		}
	}
	
	public static Sprite GetSupplyIcon(int asset_bundle_id){
		if(asset_bundle_id == 0){
			return GetIconNoimage();
		}
		if(supplyIconDict.ContainsKey(asset_bundle_id)){
			return supplyIconDict[asset_bundle_id];
		}else{
			return GetIconNoimage();
		}
	}
	
	public static Sprite GetSupplyIcon(Supply supply)
	{
		if (supply == null)
		{
			return GetIconNoimage();
		}
		
		return GetSupplyIcon(supply.asset_bundle_id);
	}

	//BATTLE FIELD

	public static void SetBattleFieldTop(Sprite sprite){
		battleFieldTop = sprite;
	}
	public static Sprite GetBattleFieldTop(){
		// Returns null both when no sprite was set and when it was destroyed.
		if(!battleFieldTop){
			return null;
		}
		return battleFieldTop;
	}

	public static void ClearBattleFieldList(){
		battleFieldListDict.Clear();
	}

	public static void AddBattleFieldList(int dungeon_series_id ,Sprite sprite){
		if(!battleFieldListDict.ContainsKey(dungeon_series_id)){
			battleFieldListDict.Add(dungeon_series_id,sprite);
		}
	}
	
	public static Sprite GetBattleFieldList(int dungeon_series_id){
		// Series 0 and any series without a stored image both give null; unlike the icon getters,
		// there is no fallback sprite.
		if(dungeon_series_id == 0){
			return null;
		}
		if(battleFieldListDict.ContainsKey(dungeon_series_id)){
			return battleFieldListDict[dungeon_series_id];
		}else{
			return null;
		}
	}

	public static Sprite GetBattleFieldList(Dungeon dungeon){
		if(dungeon == null){
			return null;
		}
		return GetBattleFieldList(dungeon.series_id);
	}



}
