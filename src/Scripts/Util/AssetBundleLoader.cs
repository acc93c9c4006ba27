/*
 * A MonoBehaviour that fetches asset bundles through Unity's cache, reports each result to one
 * callback, and then destroys its own GameObject. The list form of Setup only fills the cache and
 * unloads each bundle after download. The single-bundle form also copies sprites into
 * AssetBundleKeeper before unloading. The callback receives the bundle URL on success or the error
 * text on failure, so callers tell the two apart by the string. Both coroutines read the same
 * callback field, so a second Setup call replaces it for any coroutine still running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using mst;

/// <summary>
/// AssetBundleをダウンロードしてキャッシュに入れる(ロード画面・タイトル画面のプレハブ).
/// 共通のアイコン類のAssetBundleは読み込んでAssetBundleKeeperへ保管する.
/// 1つ終わるごとにコールバックへURL(失敗したときはエラー)を渡し、全部終わると自分を消す.
/// </summary>
public class AssetBundleLoader : MonoBehaviour {

	/// <summary>
	/// May be null, in which case Complete does nothing.
	/// </summary>
	private Action<string> callback;

	/// <summary>
	/// 複数のAssetBundleをダウンロードする
	/// </summary>
	/// <param name="list">ダウンロードするAssetBundle</param>
	/// <param name="callback">1つ終わるごとに呼ばれる</param>
	public void Setup(List<mst_AssetBundle> list, Action<string> callback)
	{
		this.callback = callback;
		this.StartCoroutine(this.DownloadCoroutine(list));
	}

	/// <summary>
	/// 一つのAssetBundleを読み込んで中身を保管する
	/// </summary>
	/// <param name="mab">読み込むAssetBundle</param>
	/// <param name="callback">終わったら呼ばれる</param>
	public void Setup(mst_AssetBundle mab, Action<string> callback)
	{
		this.callback = callback;
		this.StartCoroutine(this.KeepCoroutine(mab));
	}

	IEnumerator DownloadCoroutine(List<mst_AssetBundle> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			mst_AssetBundle mab = list[i];
			// The URL is the base path plus the bundle name plus ".unity3d". Hash and CRC let the
			// cache reuse a stored copy that matches.
			string url = URL.GetAssetBundlePath + mab.name + ".unity3d";
			string message = url;

			using (WWW www = WWW.LoadFromCacheOrDownload(url, mab.Hash, mab.CRC))
			{
				yield return www;

				// On error the message becomes the error text instead of the URL.
				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning("AssetBundleLoaderエラー: " + url + "\n" + www.error);
					message = www.error;
				}
				else if (www.assetBundle != null)
				{
					//キャッシュに入れるだけなので中身は解放する
					www.assetBundle.Unload(false);
				}
			}

			// Called once for every bundle, including failed ones, so the callback runs list.Count
			// times.
			this.Complete(message);
		}

		// Runs after the last bundle; with an empty list it runs at once and the callback is never
		// called.
		Destroy(this.gameObject);
	}

	IEnumerator KeepCoroutine(mst_AssetBundle mab)
	{
		string url = URL.GetAssetBundlePath + mab.name + ".unity3d";
		string message = url;

		using (WWW www = WWW.LoadFromCacheOrDownload(url, mab.Hash, mab.CRC))
		{
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning("AssetBundleLoaderエラー: " + url + "\n" + www.error);
				message = www.error;
			}
			else if (www.assetBundle == null)
			{
				// A null bundle without an error still passes the URL on, so the callback sees
				// success even though nothing was kept.
				Debug.LogWarning("AssetBundleLoaderエラー: www.assetBundle=nullでした\nURL: " + url);
			}
			else
			{
				// The sprites are taken out before Unload(false), which releases the bundle but
				// keeps the loaded assets.
				this.Keep(mab.name, www.assetBundle);
				www.assetBundle.Unload(false);
			}
		}

		this.Complete(message);

		Destroy(this.gameObject);
	}

	private void Complete(string message)
	{
		if (this.callback != null)
		{
			this.callback(message);
		}
	}

	/// <summary>
	/// AssetBundleの中のアイコンをAssetBundleKeeperへ保管する
	/// </summary>
	private void Keep(string name, AssetBundle ab)
	{
		// Only these bundle names store anything; any other bundle is loaded and unloaded with
		// nothing kept. Each case clears its store before adding, so a reload replaces the old
		// sprites.
		switch (name)
		{
			case "chara/icon/chara_icon":
				//キャラのアイコンはmst_character.idに対応
				AssetBundleKeeper.ClearCharaIcon();
				KeepSprites(ab, "chara_icon_", "id", AssetBundleKeeper.AddCharaIcon, "mst_character");
				break;

			case "icon/icon":
				//装備・アイテムのアイコンはasset_bundle_idに対応
				AssetBundleKeeper.ClearIcon();
				KeepSprites(ab, "icon_", "asset_bundle_id", AssetBundleKeeper.AddIcon, "mst_weapon", "mst_guard", "mst_accessory", "mst_item");
				break;

			case "supply/supply":
				//消耗品(チケット・宝玉・種・修練石)のアイコンはasset_bundle_idに対応
				AssetBundleKeeper.ClearSupplyIcon();
				KeepSprites(ab, "supply_", "asset_bundle_id", AssetBundleKeeper.AddSupplyIcon, "mst_ticket", "mst_jewel", "mst_seed", "mst_training_stone");
				break;

			case "battlefield/top/battlefield_top":
				AssetBundleKeeper.SetBattleFieldTop(ab.LoadAsset<Sprite>("battlefield_top"));
				break;

			case "battlefield/list/battlefield_list":
				//バトルフィールドのリスト画像はダンジョンシリーズIDに対応
				AssetBundleKeeper.ClearBattleFieldList();
				KeepSprites(ab, "battlefield_list_", "id", AssetBundleKeeper.AddBattleFieldList, "mst_dungeon_series");
				break;
		}
	}

	/// <summary>
	/// テーブルのIDごとのスプライトをAssetBundleから取り出して保管する
	/// </summary>
	private static void KeepSprites(AssetBundle ab, string prefix, string column, Action<int, Sprite> add, params string[] tables)
	{
		foreach (string table in tables)
		{
			foreach (int id in AssetBundleDatabase.GetIds(table, column))
			{
				// Takes ids from the given column of each table; an id with no matching sprite is
				// skipped without a warning.
				Sprite sprite = ab.LoadAsset<Sprite>(GetAssetName(prefix, id));
				if (sprite != null)
				{
					add(id, sprite);
				}
			}
		}
	}

	private static string GetAssetName(string prefix, int id)
	{
		// Ids are zero-padded to five digits: prefix "icon_" with id 42 gives "icon_00042".
		return prefix + id.ToString("D5");
	}
}
