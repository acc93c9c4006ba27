/*
 * Base for stored records. Update, upsert and delete report success by default without running any
 * SQL. Subclasses override the ones their table supports.
 */
namespace trn
{
	using UnityEngine;
	using mst;

	public class TrnBase : MstBase
	{
		public TrnBase()
		{}

		public virtual bool UpdateDatabase()
		{
			return true;
		}

		public virtual bool UpsertDatabase() {
			return true;
		}

		public virtual bool DeleteDatabase() {
			return true;
		}

		// SQL の文字列リテラル用にシングルクォートをエスケープする
		protected static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
