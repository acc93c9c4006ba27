/*
 * Holds one enchantment master row: its id, name, a fixed-enchant flag with its word, an effect
 * scope and a description. Each field is copied from the same-named column only when the row has
 * it.
 */
namespace common
{
	public class Enchant
	{
		/// <summary>
		/// Identifier
		/// </summary>
		public int id;
		/// <summary>
		/// Name
		/// </summary>
		public string name;
		/// <summary>
		/// 固定flg
		/// </summary>
		public int fix_enchant_flg;
		/// <summary>
		/// 固定エンチャント付与文字列
		/// </summary>
		public string fix_enchant_word;
		/// <summary>
		/// 適用範囲
		/// </summary>
		public int effect_scope;
		/// <summary>
		/// 説明文
		/// </summary>
		public string description;

		/// <summary>
		/// Numeric columns go through int.Parse, so non-integer text throws FormatException. String
		/// columns are stored as their ToString() text, and absent columns leave their defaults.
		/// </summary>
		public Enchant (DataRow dr)
		{
			if (dr.ContainsKey ("id")) {
				id = int.Parse (dr ["id"].ToString ());
			}
			if (dr.ContainsKey ("name")) {
				name = dr ["name"].ToString ();
			}
			if (dr.ContainsKey ("fix_enchant_flg")) {
				fix_enchant_flg = int.Parse (dr ["fix_enchant_flg"].ToString ());
			}
			if (dr.ContainsKey ("fix_enchant_word")) {
				fix_enchant_word = dr ["fix_enchant_word"].ToString ();
			}
			if (dr.ContainsKey ("effect_scope")) {
				effect_scope = int.Parse (dr ["effect_scope"].ToString ());
			}
			if (dr.ContainsKey ("description")) {
				description = dr ["description"].ToString ();
			}
		}
	}
}
