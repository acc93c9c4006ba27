/*
 * Runs the loading scene, which takes one of two paths chosen by a stored flag. The master path
 * goes through GameManager's master-table list and refetches each table whose stored version is
 * behind the latest one. Each refetched table is emptied and refilled in SQLite and its version is
 * recorded. Uncached asset bundles are then downloaded, a fixed chain of icon and battlefield
 * bundles is loaded, and the scene switches to "Start". The player path empties and refills each
 * trn table from the server, rebuilds the party members, posts a party-wait request, clears the
 * flag and returns to "Title". Insert coroutines report success through the last bool they yield,
 * which callers read from the enumerator's Current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class LoadingScene: MonoBehaviour
{
	//1Frameごとの設定数
	private const int ACTION_PER_FRAME = 50;

	//一度にデータベースへ入れる数(Webからの数)
	private int INSERT_COUNT = 100;

	//同時接続数
	private const int SIMULTANEOUS_CONNECTION = 2;

	[Header("Inspector")][SerializeField] private Text messageText;								//ロード中メッセージ
	[SerializeField] private Text progressText;													//ロード済/ロード必要数テキスト
	[SerializeField] private Text percentText;													//％表示テキスト
	[SerializeField] private Slider loadingSlider;												//ロード進行スライダー

	/// <summary>
	/// Prefab that is cloned as a child of this object for each download or cached-bundle load.
	/// </summary>
	[Header("Prefabs")][SerializeField] AssetBundleLoader assetBundleLoader;

	/// <summary>
	/// Set to the number of uncached bundles. MstConnecting waits until abLoadedCount, which
	/// OnCompleteAB increments, reaches it.
	/// </summary>
	private int abCount;							//情報取得数
	private int abLoadedCount;						//情報取得済み数

	///プレイヤーデータ同期で使用するリスト
	List<string> trnTableNameList;

	void Start()
	{
		messageText.text = string.Empty;
		loadingSlider.value = 0f;
		progressText.text = string.Empty;
		percentText.text = string.Empty;

		// The flag stays true until PlayerPartyWaitCallback finishes, so an interrupted player
		// sync runs again on the next Start.
		if (PlayerPrefsHelper.IsPlayerDataSync)
		{ PlayerSync(); }
		else
		{ Sync(); }
		return;
	}


	//main
	public void Sync()
	{
		//SQLiteの初期化
		SqliteManager.Initialize();

		// SQLite must be initialized before the coroutine, because the version lookups and table
		// inserts below query it.
		StartCoroutine(MstConnecting());
	}


	IEnumerator MstConnecting()
	{
        var keepTime = Time.time;

        // When the list is empty the whole master update is skipped, including recording the
        // global master version.
        int count = util.MonoSingleton<GameManager>.instance.mstList.Count;

		if (count > 0)
		{
			messageText.text = "データ更新中";
			// Each table is an equal share of the bar. With 4 tables, each finished or skipped
			// table adds 0.25.
			float progressMst = 1f / (float)count;
			float currentProgress = 0f;

			int tableCount = 0;
			DisplayProgress(tableCount, 0f, count);

			foreach(var tableName in util.MonoSingleton<GameManager>.instance.mstList)
			{
				string currentVersion = string.Empty;
				// When no row exists the version stays at the default "1.0". The query's success
				// flag is not checked.
				GetMstTableVersion(tableName, out currentVersion);
				
				// Versions are compared as strings with string.Compare, not numerically. A stored
				// version equal to or sorting after the latest one skips the download but still
				// counts toward progress.
				if(string.Compare(util.MonoSingleton<GameManager>.instance.latestVersion, currentVersion) <= 0)
				{
					Debug.Log("Mst Update Skipp!! -> " + tableName);

					tableCount++;
					currentProgress += progressMst;
					DisplayProgress(tableCount, currentProgress, count);
					continue;
				}

				//master_getリクエスト送信
				var smg = new send.send_MasterGet();
				// The request names the single table to fetch.
				smg.mst_key = tableName;
				var form = new WWWForm();
				smg.AddForm(form);

                //request debug
                Debug.Log(Encoding.UTF8.GetString(form.data).Replace("%5b", "[").Replace("%5d", "]").Replace("&", "\n"));

                //master_getを取り出す
                using (WWW www = new WWW(URL.MASTER_GET, form.data, Device.NetHeader))
				{
					// The download is polled every 0.1 seconds instead of yielding the WWW object
					// itself.
					while (!www.isDone)
					{
						yield return new WaitForSeconds(0.1f);
					}

					response.response_MasterGet rmg;
					// The body is AES-decrypted before validation. On failure the coroutine ends,
					// so no later table is processed and the scene does not advance.
					if (!util.ResponseHelper.CheckResponse<response.response_MasterGet>(AES.DecryptAES(www.text), out rmg, util.MonoSingleton<DialogManager>.instance.modalDialog, true, true, null))
					{ yield break; }

					//cookieをDeviceに保存する
					if (www.responseHeaders.ContainsKey("SET-COOKIE"))
					{
						// The header is split on "; ", pieces without "=" are skipped, and the
						// first two "="-separated parts become key and value. "sid=abc; path=/"
						// stores sid=abc and path=/.
						var cookieArray = www.responseHeaders["SET-COOKIE"].Split(new string[] { "; " }, System.StringSplitOptions.None);
						foreach (string str in cookieArray)
						{
							if (str.IndexOf("=") < 0)
							{ continue; }

							var cookieSplitArray = str.Split(new string[] { "=" }, System.StringSplitOptions.None);
							Device.SetCookie(cookieSplitArray[0], cookieSplitArray[1]);
						}
					}

					//取り出したデータを一括で書き込み(bool処理はデータベースエラー対策)
					var ie = InsertMstDatabase(rmg, tableName);

					// Waiting on the started coroutine lets ie.Current hold its final yielded bool
					// once it finishes.
					yield return StartCoroutine(ie);
					bool result = (bool)ie.Current;

					if (!result)
					{
						util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true, null);
						yield break;
					}

					// The table version is written only after a successful insert, so a table that
					// failed to write is fetched again next time.
					if(!SetMstTableVersion(tableName, util.MonoSingleton<GameManager>.instance.latestVersion))
					{
						util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true, null);
						yield break;
					}

					tableCount++;
					currentProgress += progressMst;
					DisplayProgress(tableCount, currentProgress, count);
				}
			}

			// The overall master version is recorded only after every listed table has been
			// handled without an early exit.
			PlayerDatabase.SetMstVersion(util.MonoSingleton<GameManager>.instance.latestVersion);
			Debug.Log("Mst Version -> " + Device.MstVersion);
		}



				//読み込んだデータベースから必要なものだけ取り出す
		var loadAssetBundles = new List<mst.mst_AssetBundle>();
		// Reads the asset bundle master, which may have just been rewritten by the loop above.
		var mstAssetBundles = AssetBundleDatabase.GetMaster();

		for (int i = 0; i < mstAssetBundles.Length; i++)
		{
			var mab = mstAssetBundles[i];

			// The cache key is the bundle URL plus its hash. A changed hash makes the cached copy
			// count as missing.
			string url = URL.GetAssetBundlePath + mab.name + ".unity3d";
			if (!Caching.IsVersionCached(url, mab.Hash))
			{
				loadAssetBundles.Add(mab);
			}
			else
			{
				//AssetBundleのキャッシュに使用した記録だけ行う
				Caching.MarkAsUsed(url, mab.Hash);
            }

            if (ACTION_PER_FRAME - 1 == i % ACTION_PER_FRAME) { yield return null; }
		}


        abCount = loadAssetBundles.Count;

        Debug.Log("AssetBundle総チェック: " + string.Format("{0:f2}", Time.time - keepTime) + " 秒, "
            + (abCount > 0));

        //AssetBundleをロードする
        if (abCount > 0)
		{
            messageText.text = "リソース更新中";

			float currentProgress = 0f;

			abLoadedCount = 0;
			DisplayProgress(abLoadedCount, currentProgress, abCount);

			//ダウンロードするAssetBundleがあるときだけの処理
			var ab = transform.InstantiateChild<AssetBundleLoader>(assetBundleLoader.gameObject);
			ab.Setup(loadAssetBundles, OnCompleteAB);
		}

		// If abCount is 0 this loop is skipped immediately. Otherwise it polls using
		// def.Time.WAIT_FOR_SECOND_0_5.
		while(abLoadedCount < abCount)
		{
			yield return def.Time.WAIT_FOR_SECOND_0_5;
		}

		// Starts the fixed chain: chara icon, icon, supply, battlefield top, battlefield list,
		// then the scene change.
		StartCharaIcon();
	}

	/// <summary>
	/// Each step in this chain has the same shape. A bundle is loaded only if it exists in the
	/// master and is already cached. Otherwise the next step is called directly, and a loaded
	/// bundle's completion callback is the next step.
	/// </summary>
	void StartCharaIcon()
	{
        var mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("chara/icon/chara_icon");
        if (mstAssetBundle == null) {
            OnCompleteCharaIcon();
            return;
        }

        string url = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        // An uncached bundle is skipped here rather than downloaded.
        if (Caching.IsVersionCached(url, mstAssetBundle.Hash) == false)
        {
            OnCompleteCharaIcon();
            return;
        }

        var ab = transform.InstantiateChild<AssetBundleLoader>(assetBundleLoader.gameObject);
		ab.Setup(mstAssetBundle, OnCompleteCharaIcon);
	}

	/// <summary>
	/// The url argument is ignored. Its default value lets the previous step call this directly.
	/// </summary>
	void OnCompleteCharaIcon(string url = "")
	{
        var mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("icon/icon");
        if (mstAssetBundle == null)
        {
            OnCompleteIcon();
            return;
        }

        string assetBundlePath = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (Caching.IsVersionCached(assetBundlePath, mstAssetBundle.Hash) == false)
        {
            OnCompleteIcon();
            return;
        }

        var ab = transform.InstantiateChild<AssetBundleLoader>(assetBundleLoader.gameObject);
		ab.Setup(mstAssetBundle, OnCompleteIcon);
	}

	void OnCompleteIcon(string url = "")
    {
        var mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("supply/supply");
        if (mstAssetBundle == null)
        {
            OnCompleteSupplyIcon();
            return;
        }

        string assetBundlePath = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (Caching.IsVersionCached(assetBundlePath, mstAssetBundle.Hash) == false)
        {
            OnCompleteSupplyIcon();
            return;
        }

        var ab = transform.InstantiateChild<AssetBundleLoader>(assetBundleLoader.gameObject);
		ab.Setup(mstAssetBundle, OnCompleteSupplyIcon);
	}

	void OnCompleteSupplyIcon(string url = "")
	{
        var mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("battlefield/top/battlefield_top");
        if (mstAssetBundle == null)
        {
            OnCompleteBattleFieldTop();
            return;
        }

        string assetBundlePath = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (Caching.IsVersionCached(assetBundlePath, mstAssetBundle.Hash) == false)
        {
            OnCompleteBattleFieldTop();
            return;
        }

        var ab = transform.InstantiateChild<AssetBundleLoader>(assetBundleLoader.gameObject);
		ab.Setup(mstAssetBundle, OnCompleteBattleFieldTop);
	}

	void OnCompleteBattleFieldTop(string url = "")
    {
        var mstAssetBundle = AssetBundleDatabase.GetMstAssetBundle("battlefield/list/battlefield_list");
        if (mstAssetBundle == null)
        {
            OnCompleteBattleFieldList();
            return;
        }

        string assetBundlePath = URL.GetAssetBundlePath + mstAssetBundle.name + ".unity3d";
        if (Caching.IsVersionCached(assetBundlePath, mstAssetBundle.Hash) == false)
        {
            OnCompleteBattleFieldList();
            return;
        }

        var ab = transform.InstantiateChild<AssetBundleLoader>(assetBundleLoader.gameObject);
		ab.Setup(mstAssetBundle, OnCompleteBattleFieldList);
	}

	/// <summary>
	/// End of the master path. All five chained steps lead here whether or not their bundle was
	/// loaded.
	/// </summary>
	void OnCompleteBattleFieldList(string url = "")
	{ util.MonoSingleton<GameManager>.instance.ChangeScene("Start", false); }

	/// <summary>
	/// 進捗状況文章といくつか終わったかゲージを表示する
	/// </summary>
	void DisplayProgress(int count, float progress, int max)
	{
		progressText.text = string.Format("{0} / {1}", count, max);
		// The percent is floored, so 0.256 shows 25%. A tiny positive progress such as 0.004
		// floors to 0 and is raised to 1% below.
		int currentPercent = Mathf.FloorToInt(progress * 100f);
		//進捗が0より大きいときは最低1％と表示する
		if(currentPercent == 0 && progress > 0f) { currentPercent = 1; }
		percentText.text = currentPercent + "％";
		loadingSlider.value = progress;
	}

	void OnCompleteAB(string message)
	{
		++abLoadedCount;
		// The loader's message is ignored. After 3 of 8 bundles, progress is 0.375, which shows
		// 37%.
		DisplayProgress(abLoadedCount, (1.0f * abLoadedCount) / abCount, abCount);
	}

	bool GetMstTableVersion(string tableName, out string version)
	{
		// The key is escaped because it is placed inside a quoted SQL string literal.
		var query = string.Format("select version from mst_version where key = '{0}';", EscapeSqlValue(tableName));

		version = "1.0";
		DataTable dataTable;

		if (!SqliteManager.ExecuteQuery(query, out dataTable))
		{ return false; }

		// If several rows match, the last one read wins.
		foreach (DataRow row in dataTable.Rows)
		{
			version = row["version"].ToString();
		}

		return true;
	}

	bool SetMstTableVersion(string tableName, string version)
	{
		// Both the value and the key are escaped for the string literals. The result is only the
		// execution flag, not whether a row was updated.
		var query = string.Format("update mst_version set version = '{0}' where key = '{1}';", EscapeSqlValue(version), EscapeSqlValue(tableName)); 

		return (SqliteManager.ExecuteNonQuery(query));
	}

	/// <summary>
	/// テーブルデータを削除する
	/// </summary>
	/// <returns><c>true</c>, if database was deleted, <c>false</c> otherwise.</returns>
	bool DeleteDatabase(string tableName)
	{
		// The table name is quoted as an identifier because it is concatenated into the statement.
		var query = "delete from " + QuoteSqlIdentifier(tableName);
		return SqliteManager.ExecuteNonQuery(query);
	}

	/// <summary>
	/// SQL文字列リテラル用にシングルクォートをエスケープする
	/// </summary>
	static string EscapeSqlValue(string value)
	{
		// Doubling quotes keeps the literal closed correctly, so O'Neil becomes O''Neil. A null
		// input stays null.
		return value == null ? null : value.Replace("'", "''");
	}

	/// <summary>
	/// SQL識別子として引用符で囲む
	/// </summary>
	static string QuoteSqlIdentifier(string name)
	{
		// Wraps the name in double quotes and doubles any inner ones, so my"t becomes "my""t".
		return name == null ? null : "\"" + name.Replace("\"", "\"\"") + "\"";
	}

	/// <summary>
	/// The table is emptied first. A failed delete yields false right away, and a failed insert
	/// leaves the table partly filled until the next fetch.
	/// </summary>
	IEnumerator InsertMstDatabase(response.response_MasterGet rmg, string tableName)
	{
		//テーブルを空にしてからデータベースへ書き込む
		if (!DeleteDatabase(tableName))
		{
			Debug.LogError("Delete Error!! -> " + tableName);
			yield return false;
			yield break;
		}

		Debug.Log(tableName + ": 書き込み開始");

		System.Collections.IEnumerator ie;

		// Each case passes the response field that matches the table name. An unlisted name runs
		// Dummy, which reports success and leaves the emptied table empty.
		switch (tableName)
		{
			case "mst_accessory": ie = Insert_HighSpeed(rmg.mst_accessory); break;
			case "mst_asset_bundle": ie = Insert_HighSpeed(rmg.mst_asset_bundle); break;
			case "mst_boltac_shop": ie = Insert_HighSpeed(rmg.mst_boltac_shop); break;
			case "mst_character": ie = Insert_HighSpeed(rmg.mst_character); break;
			case "mst_class_skill": ie = Insert_HighSpeed(rmg.mst_class_skill); break;
			case "mst_composite_skill": ie = Insert_HighSpeed(rmg.mst_composite_skill); break;
			case "mst_composite_skill_lot": ie = Insert_HighSpeed(rmg.mst_composite_skill_lot); break;
			case "mst_cost_rate": ie = Insert_HighSpeed(rmg.mst_cost_rate); break;
			case "mst_dungeon": ie = Insert_HighSpeed(rmg.mst_dungeon); break;
			case "mst_dungeon_log_text": ie = Insert_HighSpeed(rmg.mst_dungeon_log_text); break;
			case "mst_dungeon_series": ie = Insert_HighSpeed(rmg.mst_dungeon_series); break;
			case "mst_enchant": ie = Insert_HighSpeed(rmg.mst_enchant); break;
			case "mst_guard": ie = Insert_HighSpeed(rmg.mst_guard); break;
			case "mst_item": ie = Insert_HighSpeed(rmg.mst_item); break;
			case "mst_jewel": ie = Insert_HighSpeed(rmg.mst_jewel); break;
			case "mst_level": ie = Insert_HighSpeed(rmg.mst_level); break;
			case "mst_monster": ie = Insert_HighSpeed(rmg.mst_monster); break;
			case "mst_navigator": ie = Insert_HighSpeed(rmg.mst_navigator); break;
			case "mst_navigator_words": ie = Insert_HighSpeed(rmg.mst_navigator_words); break;
			case "mst_organization": ie = Insert_HighSpeed(rmg.mst_organization); break;
			case "mst_portable": ie = Insert_HighSpeed(rmg.mst_portable); break;
			case "mst_product": ie = Insert_HighSpeed(rmg.mst_product); break;
			case "mst_quest": ie = Insert_HighSpeed(rmg.mst_quest); break;
			case "mst_revival": ie = Insert_HighSpeed(rmg.mst_revival); break;
			case "mst_royal_shop": ie = Insert_HighSpeed(rmg.mst_royal_shop); break;
			case "mst_seed": ie = Insert_HighSpeed(rmg.mst_seed); break;
			case "mst_seed_effect": ie = Insert_HighSpeed(rmg.mst_seed_effect); break;
			case "mst_shop_enchant_lot": ie = Insert_HighSpeed(rmg.mst_shop_enchant_lot); break;
			case "mst_soul_forget": ie = Insert_HighSpeed(rmg.mst_soul_forget); break;
			case "mst_soul_learn": ie = Insert_HighSpeed(rmg.mst_soul_learn); break;
			case "mst_summon_series": ie = Insert_HighSpeed(rmg.mst_summon_series); break;
			case "mst_thought": ie = Insert_HighSpeed(rmg.mst_thought); break;
			case "mst_ticket": ie = Insert_HighSpeed(rmg.mst_ticket); break;
			case "mst_training": ie = Insert_HighSpeed(rmg.mst_training); break;
			case "mst_training_status": ie = Insert_HighSpeed(rmg.mst_training_status); break;
			case "mst_training_stone": ie = Insert_HighSpeed(rmg.mst_training_stone); break;
			case "mst_weapon": ie = Insert_HighSpeed(rmg.mst_weapon); break;
			default:
				ie = Dummy();
				break;
		}

		// The bool read from Current is yielded again as this coroutine's own result for
		// MstConnecting.
		yield return StartCoroutine(ie);
		bool result = (bool)ie.Current;
		yield return result;
	}

	/// <summary>
	/// Yields only true, so callers can read a success result from Current.
	/// </summary>
	IEnumerator Dummy()
	{
		yield return true;
	}

	/// <summary>
	/// 取り出したデータをデータベースに書き込む
	/// </summary>
	/// <param name="tables">Tables.</param>
	IEnumerator Insert<Type>(Type[] tables) where Type: mst.MstBase
	{
		// Rows are written one InsertDatabase call at a time, with one frame yielded after every 5
		// rows. A null array writes nothing and yields true.
		if (tables != null)
		{
			var currentTime = Time.time;

			int saveFrameCount = 0;
			foreach (var table in tables)
			{
				var result = table.InsertDatabase();

				if (!result)
				{
					Debug.LogError("Insert Error!! -> " + tables.GetType().FullName);
					yield return false;
					yield break;
				}

				//5個書き込むごとにフレームを渡す
				++saveFrameCount;
				if (saveFrameCount % 5 == 0)
				{
					saveFrameCount = 0;
					yield return null;
				}
			}
			Debug.Log((Time.time - currentTime) + " 秒");
		}

		yield return true;
	}

	/// <summary>
	/// 取り出したデータをデータベースに書き込む
	/// </summary>
	/// <param name="tables">Tables.</param>
	IEnumerator Insert_HighSpeed<Type>(Type[] tables) where Type : mst.MstBase
	{
		// A null or empty array writes nothing and reports true. tables[0] is used only to build
		// the statement head.
		if (tables != null && tables.Length > 0)
		{
			var currentTime = Time.time;

			//カラム (xx, xx, xx, ...)
			//バリュー (1, 2, 3, ...)×複数
			string insertStatement = tables[0].InsertValuesInit();

			for (int i = 0; i < tables.Length; i++)
			{
				// A statement is written at i = 99, 199 and so on, and at the last index. With 250
				// rows the writes happen at 99, 199 and 249.
				bool isWrite = ((i == tables.Length - 1) || (i % INSERT_COUNT == (INSERT_COUNT - 1)));
				if (isWrite)
				{
					// The final row of a batch takes no trailing comma, then the statement is
					// closed with ";".
					insertStatement += tables[i].InsertValues();
					insertStatement += ";";

					var result = SqliteManager.ExecuteNonQuery(insertStatement);

					if (!result)
					{
						Debug.LogError("Insert Error!! -> " + tables.GetType().FullName);
						yield return false;
						yield break;
					}

					//一度書き込んだら実行ごとにフレームを渡す
					yield return null;

					//次の実行に向けて初期化
					insertStatement = tables[0].InsertValuesInit();
				}
				else
				{
					// Rows before a write point only grow the pending statement.
					insertStatement += tables[i].InsertValues() + ", ";
				}
			}
			Debug.Log((Time.time - currentTime) + " 秒");
		}

		yield return true;
	}





	//**********************************************
	//プレイヤーデータ同期
	//**********************************************

	public void PlayerSync()
	{
		// An empty list shows a read error and starts no coroutine, so the scene stays here.
		trnTableNameList = PlayerDatabase.GetTrnTableName();
		if(trnTableNameList.Count == 0)
		{
			util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.ReadError, true, null);
			return;
		}

		StartCoroutine(TrnConnecting());
	}

	IEnumerator TrnConnecting()
	{
		messageText.text = "データ同期中";

		int count = trnTableNameList.Count;
		// The per-table share is the same as in MstConnecting, for example 0.0625 each with 16
		// tables.
		float progressTrn = 1f / (float)count;
		float currentProgress = 0f;

		int tableCount = 0;
		DisplayProgress(tableCount, 0f, count);
			
		foreach(var tableName in trnTableNameList)
		{
			//player_Syncリクエスト送信
			var ps = new send.send_PlayerSync();
			ps.list = tableName;
			var form = new WWWForm();
			ps.AddForm(form);

            //request debug
            Debug.Log(Encoding.UTF8.GetString(form.data).Replace("%5b", "[").Replace("%5d", "]").Replace("&", "\n"));

                //player_syncデータを取り出す
                using (WWW www = new WWW(URL.PLAYER_SYNC, form.data, Device.NetHeader))
			{
				while (!www.isDone)
				{
					yield return new WaitForSeconds(0.1f);
				}

                // The decrypted body is logged before it is validated.
                Debug.Log(tableName + " WWW Ok! " + System.Environment.NewLine + AES.DecryptAES(www.text));

                response.response_PlayerSync rps;
				// Any failed response or failed write stops the loop, leaving later tables
				// untouched and the sync flag still set.
				if (!util.ResponseHelper.CheckResponse<response.response_PlayerSync>(AES.DecryptAES(www.text), out rps, util.MonoSingleton<DialogManager>.instance.modalDialog, true, true, null))
				{ yield break; }

				//cookieをDeviceに保存する
				if (www.responseHeaders.ContainsKey("SET-COOKIE"))
				{
					var cookieArray = www.responseHeaders["SET-COOKIE"].Split(new string[] { "; " }, System.StringSplitOptions.None);
					foreach (string str in cookieArray)
					{
						if (str.IndexOf("=") < 0)
						{ continue; }

						var cookieSplitArray = str.Split(new string[] { "=" }, System.StringSplitOptions.None);
						Device.SetCookie(cookieSplitArray[0], cookieSplitArray[1]);
					}
				}

				//取り出したデータを一括で書き込み(bool処理はデータベースエラー対策)
				var ie = InsertTrnDatabase(rps.sync_data, tableName);

				yield return StartCoroutine(ie);
				bool result = (bool)ie.Current;

				if (!result)
				{
					util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, true, null);
					yield break;
				}

				tableCount++;
				currentProgress += progressTrn;
				DisplayProgress(tableCount, currentProgress, count);
			}
		}

		// The party members are rebuilt only after every trn table has been written.
		PartyDatabase.DeletePartyMembers();
		PartyDatabase.InitPartyMembers();
	
		//player_partywaitリクエスト送信
		var sb = new send.SendBase();
		// The response is handled asynchronously by PlayerPartyWaitCallback through HttpManager.
		util.MonoSingleton<HttpManager>.instance.Post<send.SendBase>(URL.PLAYER_PARTYWAIT, sb, PlayerPartyWaitCallback);
	}

	void PlayerPartyWaitCallback(string json)
	{
		response.response_PlayerPartyWait rpp;
		if (!util.ResponseHelper.CheckResponse<response.response_PlayerPartyWait>(json, out rpp, util.MonoSingleton<DialogManager>.instance.modalDialog, false, true, null))
		{ return; }
		
		// The party-wait data is saved, then the dungeon logs are cleared. Either failure shows a
		// write error and leaves the sync flag set.
		if(!PlayerDatabase.PartyWait(rpp))
		{
			util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, false, null);
			return;
		}

		if(!DungeonDatabase.AllLogDelete())
		{
			util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError, false, null);
			return;
		}

		// Cleared only after every step has succeeded. The dialog's tap callback then goes to the
		// title scene.
		PlayerPrefsHelper.IsPlayerDataSync = false;
		util.MonoSingleton<DialogManager>.instance.modalDialog.Message(
			"同期が完了しました" + System.Environment.NewLine + "タップでタイトル画面へ戻ります", string.Empty
			, ChangeTitleScene);
	}

	/// <summary>
	/// The dialog's int argument is ignored.
	/// </summary>
	void ChangeTitleScene(int n)
	{ util.MonoSingleton<GameManager>.instance.ChangeScene("Title", false); }

	/// <summary>
	/// 取り出したデータをデータベースに書き込む
	/// </summary>
	/// <param name="syncData">Sync data.</param>
	/// <param name="tableName">Table name.</param>
	IEnumerator InsertTrnDatabase(response.SyncData syncData, string tableName)
	{
		//テーブルを空にしてからデータベースへ書き込む
		if (!DeleteDatabase(tableName))
		{
			Debug.LogError("Delete Error!! -> " + tableName);
			yield return false;
			yield break;
		}

		Debug.Log(tableName + ": 書き込み開始");

		System.Collections.IEnumerator ie;

		// Each case reads the table's add array. Unlisted names, including trn_player and
		// trn_character_book, get Dummy, which yields true.
		switch (tableName)
		{
			case "trn_accessory_stack": ie = Insert(syncData.trn_accessory_stack.add); break;
			case "trn_boltac_shop": ie = Insert(syncData.trn_boltac_shop.add); break;
			case "trn_character_stack": ie = Insert(syncData.trn_character_stack.add); break;
			case "trn_devotion": ie = Insert(syncData.trn_devotion.add); break;
			case "trn_dungeon_release": ie = Insert(syncData.trn_dungeon_release.add); break;
			case "trn_guard_stack": ie = Insert(syncData.trn_guard_stack.add); break;
			case "trn_item_stack": ie = Insert(syncData.trn_item_stack.add); break;
			case "trn_jewel_stack": ie = Insert(syncData.trn_jewel_stack.add); break;
			case "trn_party": ie = Insert(syncData.trn_party.add); break;
			case "trn_player_unit": ie = Insert(syncData.trn_player_unit.add); break;
			case "trn_royal_shop": ie = Insert(syncData.trn_royal_shop.add); break;
			case "trn_seed_stack": ie = Insert(syncData.trn_seed_stack.add); break;
			case "trn_summon_series": ie = Insert(syncData.trn_summon_series.add); break;
			case "trn_ticket_stack": ie = Insert(syncData.trn_ticket_stack.add); break;
			case "trn_training_stone_stack": ie = Insert(syncData.trn_training_stone_stack.add); break;
			case "trn_weapon_stack": ie = Insert(syncData.trn_weapon_stack.add); break;
			default:
				ie = Dummy();
				break;
		}

		bool result;
		// trn_player and trn_character_book are inserted as single objects, synchronously. Their
		// Dummy enumerator is never started, and every other name runs the coroutine chosen above.
		switch (tableName)
		{
			case "trn_player": result = syncData.trn_player.InsertDatabase(); break;
			case "trn_character_book": result = syncData.trn_character_book.InsertDatabase(); break;
			default:
				yield return StartCoroutine(ie);
				result = (bool)ie.Current;
				break;
		}

		// Yielded last so TrnConnecting can read it from Current.
		yield return result;
	}
}
