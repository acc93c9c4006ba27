/*
 * Writes a dungeon-start response into the local SQLite database over several frames. A coroutine
 * inserts the dungeon log row and reads back the largest log id. For each log entry it then
 * inserts a detail row and, when that entry has battle details, writes them with batched multi-row
 * replace statements. The callback runs after writing, and the object destroys itself 0.1 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using util;

namespace BattleField
{
	/// <summary>
	/// ローカルDB構築.
	/// </summary>
	public class BattleFieldSQLWriter : MonoBehaviour
	{
		void Start ()
		{
		}

		public void SetInformation ( response.response_DungeonStart data, System.Action callback )
		{
			StartCoroutine ( Coroutine ( data, callback ) );
		}

		private const string TX4_SQL = "replace into local_dungeon_log_tx4 values";
		private IEnumerator Coroutine ( response.response_DungeonStart data, System.Action callback )
		{
			local.local_dungeon_logs ldl = new local.local_dungeon_logs( data );

			ldl.InsertDatabase ();
			yield return null;

			DataTable dt;
			if ( SqliteManager.ExecuteQuery ( "select max(id) from local_dungeon_logs", out dt ) )
			{
				// max(id) is taken as the id of the log row just inserted and links every detail
				// row to it.
				int maxID = int.Parse( dt.Rows [ 0 ] [ "max(id)" ].ToString () );

				for ( int i = 0; i < data.GetDugeonLog.li.Length; i++ )
				{
					local.local_dungeon_log_details ldld = new local.local_dungeon_log_details( maxID, data.GetDugeonLog.li[i] );

					ldld.InsertDatabase ();

					// 戦闘データがなければ書き込まなくてよい.
					if ( data.GetDugeonLog.li [ i ].tx.detail == null )
						continue;
                    response.LI li = data.GetDugeonLog.li[i];
                    response.Detail[] details = li.tx.detail;

					#region DBに溜め込む処理
					string sql = TX4_SQL;
					for ( int ii = 0; ii < details.Length; ii++ )
					{
						local.local_dungeon_log_tx4 logtx4 = new local.local_dungeon_log_tx4 ( details [ ii ] );
						logtx4.local_dungeon_log_id = ldld.local_dungeon_log_id.Value;
						logtx4.logNo = li.lno;

						// A batch is flushed every 100 details and at the last one. With 250
						// details, statements go out at ii 99, 199 and 249, holding 100, 100 and
						// 50 rows.
						bool isWrite = ii == ( details.Length -1 ) || ii % 100 == 99;
						if ( isWrite )
						{
							sql += logtx4.InsertValues ();
							sql += ";";

							SqliteManager.ExecuteNonQuery ( sql );
							// Yielding after each batch spreads the writes across frames.
							yield return null;

							sql = TX4_SQL;
						}
						else
						{
							sql += logtx4.InsertValues ();
							sql += ", ";
						}
					}
					#endregion
				}
			}

			// This is also reached when the max(id) query fails, so the caller continues either
			// way.
			callback ();
			Destroy ( gameObject, 0.1f );
		}

	} // class
} // namespace
