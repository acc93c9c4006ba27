/*
 * Loads assets from remote asset bundles, then delivers them to a callback before destroying its
 * own GameObject. Setup stores the callback and starts LoadCoroutine. For each (type, id) pair,
 * the coroutine builds a bundle key from PATHES plus GetABName and looks up its mst_AssetBundle
 * record for the hash and CRC. It then fetches the bundle through WWW, loads one asset whose type
 * depends on the bundle type, and unloads the bundle. A failed step stores null for that pair, or
 * a built-in sprite for chara_port pairs with no record.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using mst;
using def;

public class AssetBundleGetter : MonoBehaviour {
	/// <summary>
	/// Folder prefix per bundle type. Every type passed to Setup needs a key here and in NAMES, or
	/// the lookup throws KeyNotFoundException.
	/// </summary>
	private readonly Dictionary<AssetBundleType, string> PATHES = new Dictionary<AssetBundleType, string>() {
		{ AssetBundleType.audio, "audio/" },
		{ AssetBundleType.chara_port, "chara/port/" },
		{ AssetBundleType.chara_navi, "chara/navi/" },
		{ AssetBundleType.mons, "mons/" },
		{ AssetBundleType.gacha, "gacha/" },
		{ AssetBundleType.bg, "bg/" },
		{ AssetBundleType.battlefieldlist, "battlefield/list/" },
	};
	/// <summary>
	/// File-name prefix per type. For audio and bg it is empty, so the id string alone becomes the
	/// name.
	/// </summary>
	private readonly Dictionary<AssetBundleType, string> NAMES = new Dictionary<AssetBundleType, string>() {
		{ AssetBundleType.audio, string.Empty },
		{ AssetBundleType.chara_port, "chara_port_" },
		{ AssetBundleType.chara_navi, "chara_navi_" },
		{ AssetBundleType.mons, "mons" },
		{ AssetBundleType.gacha, "gacha_" },
		{ AssetBundleType.bg, string.Empty },
		{ AssetBundleType.battlefieldlist, "battlefield_list_" },
	};

	/// <summary>
	/// Only the callback of the Setup overload used is set; at the end the coroutine calls
	/// whichever is non-null.
	/// </summary>
	private Action<UnityEngine.Object> callbackSingle;
	private Action<Dictionary<KeyValuePair<AssetBundleType,string>, UnityEngine.Object>> callbackMulti;

	/// <summary>
	/// 一つのAssetBundleを読見込む
	/// </summary>
	/// <param name="type">タイプ</param>
	/// <param name="id">IDあるいは名前</param>
	/// <param name="callback">コールバック</param>
	public void Setup(AssetBundleType type, string id, Action<UnityEngine.Object> callback)
	{
		this.callbackSingle = callback;
		// Wraps the single pair in a list so both overloads share one coroutine.
		List<KeyValuePair<AssetBundleType, string>> list = new List<KeyValuePair<AssetBundleType, string>>();
		list.Add(new KeyValuePair<AssetBundleType, string>(type, id));
		this.StartCoroutine(this.LoadCoroutine(list));
	}

	/// <summary>
	/// 複数のAssetBundleを読み込む
	/// </summary>
	/// <param name="callback">コールバック</param>
	/// <param name="list">『タイプ』と『IDあるいは名前』のKeyValuePairのリスト</param>
	public void Setup(List<KeyValuePair<AssetBundleType,string>> list, Action<Dictionary<KeyValuePair<AssetBundleType,string>, UnityEngine.Object>> callback)
	{
		this.callbackMulti = callback;
		this.StartCoroutine(this.LoadCoroutine(list));
	}

	IEnumerator LoadCoroutine(List<KeyValuePair<AssetBundleType, string>> list)
	{
		// Keyed by the requested pair. A pair repeated in the list is loaded once, because later
		// copies are skipped below.
		Dictionary<KeyValuePair<AssetBundleType, string>, UnityEngine.Object> result = new Dictionary<KeyValuePair<AssetBundleType, string>, UnityEngine.Object>();
		for (int i = 0; i < list.Count; i++)
		{
			KeyValuePair<AssetBundleType, string> pair = list[i];
			AssetBundleType type = pair.Key;
			string name = pair.Value;

			//ここ走らせている間に、もしコールバックでFetchをしてしまったらlist[i]の内容が変わるかもしれないので避けた
			if (result.ContainsKey(pair))
			{
				continue;
			}
			// The lookup key is folder plus bundle name, e.g. "chara/port/" + "chara_port_" + the
			// id formatted by ToZeroPadding(5).
			mst_AssetBundle mab = AssetBundleDatabase.GetMstAssetBundle(PATHES[type] + GetABName(name, type));
			if (mab == null)
			{
				if (pair.Key == AssetBundleType.chara_port)
				{
					//AssetBundleから引っ張れなかったキャラには、noimageを特別に割り当てる
					Debug.LogWarning(GetABName(name, type) + " が見つからないためNOIMAGE画像を自動で割り当てました");
					// The result holds a Resources sprite instead of null, so character portraits
					// always get an image.
					result.Add(pair, Resources.Load<Sprite>("Chara/chara_port_00000"));
				}
				else
				{
					Debug.LogWarning("mst_asset_bundleに該当情報が見つかりません");
					result.Add(pair, null);
				}
			}
			else
			{
				string url = URL.GetAssetBundlePath + mab.name + ".unity3d";
				// The hash lets a cached bundle with the same hash be reused instead of
				// downloaded. The using block disposes the WWW even on the continue paths below.
				using(WWW www = WWW.LoadFromCacheOrDownload(url, mab.Hash, mab.CRC)){
					yield return www;
					if (!string.IsNullOrEmpty(www.error))
					{
						Debug.LogWarning(www.error);
						result.Add(pair, null);
						continue;
					}

					string assetName = GetAssetName(name, type);
					AssetBundle ab = www.assetBundle;

					
					if (ab == null)
					{
						Debug.LogWarning(string.Format("AssetBundleGetterエラー: www.assetBundle=nullでした\nURL: {0}\nHash: {1}\nCRC: {2}", url, mab.Hash, mab.CRC));
						result.Add(pair, null);
						continue;
					}

					AssetBundleRequest abr;
					
					// The asset type follows the bundle type: AudioClip for audio, GameObject for
					// bg, and Sprite for all others.
					if(type == AssetBundleType.audio)//audioのオーディオはAudioClip型
					{
						abr = www.assetBundle.LoadAssetAsync<AudioClip>(assetName);
					}else if(type == AssetBundleType.bg){//バトル背景
						abr = www.assetBundle.LoadAssetAsync<GameObject>(assetName);
					}else{
						abr = www.assetBundle.LoadAssetAsync<Sprite>(assetName);
					}

					yield return abr;

					result.Add(pair, abr.asset);
					// Unload(false) releases the bundle but keeps the asset already loaded from
					// it, which is now in result.
					www.assetBundle.Unload(false);
				}
			}
		}
		//コールバック
		if (this.callbackSingle != null)
		{
			// Only the first entry is passed. The single-pair Setup produces exactly one entry, so
			// that is the requested asset.
			foreach (var item in result)
			{
				this.callbackSingle(item.Value);
				break;
			}
		}
		if (this.callbackMulti != null)
		{
			this.callbackMulti(result);
		}        

		// Destroys the host object, so each getter serves exactly one Setup call.
		Destroy(this.gameObject, 0.01f);
	}

	/// <summary>
	/// All mons ids map to one shared bundle named "mons"; GetAssetName then selects "mons_" plus
	/// the padded id inside it. For types other than audio and bg, int.Parse throws if the id is
	/// not numeric.
	/// </summary>
	private string GetABName (string name , AssetBundleType type){
		if(type == AssetBundleType.audio){
			return NAMES[type] + name;
		}else if(type == AssetBundleType.mons){
			return NAMES [type];
		}else if(type == AssetBundleType.bg){
			return NAMES[type] + name;
		}else{
			return NAMES[type] + int.Parse(name).ToZeroPadding(5);
		}
	}
	private string GetAssetName(string name, AssetBundleType type)
	{
		if(type == AssetBundleType.audio){
			return NAMES[type] + name;
		}else if(type == AssetBundleType.mons){
			return NAMES [type] + "_" + int.Parse(name).ToZeroPadding (5);
		}else if(type == AssetBundleType.bg){
			return NAMES[type] + name;
		}else{
			return NAMES[type] + int.Parse(name).ToZeroPadding(5);
		}
	}
}
