/*
 * Doubles single quotes so text can sit inside an SQL string literal.
 */
namespace mst
{
	public static class MstSqlUtil
	{
		//SQL文字列リテラル用にシングルクォートをエスケープ
		public static string Escape(string text) {
			if(text == null) return "";
			return text.Replace("'", "''");
		}
	}
}
