using System;
using UnityEngine;
using trn;

namespace response
{
	/// <summary>
	/// ダンジョンスタート
	/// </summary>
	[Serializable]
	public class response_DungeonStart : ResponseBase
	{
		public DungeonLog[] dungeon_log;		//ダンジョンログ
		public TicketStack trn_ticket_stack;	//チケットスタック

		/// <summary>
		/// Returns the first log only; dungeon_log must be non-empty.
		/// </summary>
		public DungeonLog GetDugeonLog { get { return dungeon_log[0]; } }
		public string Rank
		{
			get
			{
				// Scans the log entries in order. Each li entry must carry a non-null tx.
				foreach (var li in dungeon_log[0].li)
				{
					//ログの中からランク判定を探す
					var details = li.tx.detail;
					if (details == null)
					{
						continue;
					}
					for (int i = 0; i < details.Length; i++)
					{
						// The first detail with this message id wins, and its s1 is the rank text.
						if (details[i].mtid == 190203)//ランク判定
						{
							return details[i].s1;
						}
					}
				}
				// "C" is the fallback when no rank detail appears in the log.
				return "C";
			}
		}
	}

	/// <summary>
	/// ダンジョンログ
	/// </summary>
	[Serializable]
	public class DungeonLog
	{
		public int tpid;	//ダンジョンパーティID
		public int mdid;	//ダンジョンID
		public string sdate;	//ダンジョン挑戦開始日時
		public string edate;	//ダンジョン挑戦終了日時
		public string ddate;	//ダンジョンログの日時　※Debug用のみ。基本的にはサーバー上の日時と同じになるはず
		public int log_seconds;	//ダンジョン開始からいくつ目のログであるか。
		public LI[] li;			//ログデータ
	}
	
	/// <summary>
	/// ログデータ
	/// </summary>
	[Serializable]
	public class LI
	{
		public int lno;		//ログ番号
		public int fno;		//階層番号
		public int bn;		//宝箱フラグ
		public int @in;		//内部コード
		public int tn;		//技ナンバー
		public int dn;		//ダメージ値
		public int ab;		//状態異常内部コード
		public int mid1;	//敵１
		public int mid2;	//敵２
		public int mid3;	//敵３
		public int ctg;		//カテゴリ番号
		public TX tx;		//メッセージ情報
	}
	
	/// <summary>
	/// メッセージ情報
	/// </summary>
	[Serializable]
	public class TX
	{
		public Detail[] detail;	    //背景メッセージ
		public Title[] title;	    //Title情報
	}
	
	/// <summary>
	/// 背景メッセージ
	/// </summary>
	[Serializable]
	public class Detail
	{
		public int mtid;	//メッセージID
		public int no;		//該当メッセージが何文目の情報であるか
		public string s1;	//パラメータ１
		public string s2;	//パラメータ２
		public string s3;	//パラメータ３
		public string s4;	//パラメータ４
		public string s5;	//パラメータ５
		public string[] GetS() 
		{ 
			// A new array on every call, always five slots in order s1 to s5; null parameters stay
			// null.
			return new string[]{ s1, s2, s3, s4, s5 };
		}
	}
	
	/// <summary>
	/// Title情報
	/// </summary>
	[Serializable]
	public class Title
	{
		public int mtid;		//メッセージID
		public string s1;		//パラメータ１
		public string s2;		//パラメータ２
		public string s3;		//パラメータ３
		public string s4;		//パラメータ４
		public string s5;		//パラメータ５
		public string[] GetS() 
		{ 
			return new string[]{ s1, s2, s3, s4, s5 };
		}
	}
}
