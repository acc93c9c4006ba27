using UnityEngine;

namespace mst
{
	public class MstBase
	{
		public MstBase()
		{

		}

		/// <summary>
		/// マスターデータをデータベースに保存（テスト用）
		/// </summary>
		/// <returns></returns>
		public virtual bool InsertDatabase()
		{
			return true;
		}

		/// <summary>
		/// マスターデータの初期化コード取得
		/// </summary>
		/// <returns></returns>
		public virtual string InsertValuesInit()
		{
			return string.Empty;
		}

		/// <summary>
		/// マスターデータのコード取得
		/// </summary>
		/// <returns></returns>
		public virtual string InsertValues()
		{
			return string.Empty;
		}

		/// <summary>
		/// SQL文字列リテラル用にシングルクォートをエスケープする
		/// </summary>
		protected static string EscapeSql(string value)
		{
			// Doubles each single quote so the text can sit inside a '...' literal: O'x becomes
			// O''x. Null is returned unchanged.
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
