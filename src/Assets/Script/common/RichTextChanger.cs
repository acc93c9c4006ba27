/*
 * Expands <<...>> preset tags in a string into Unity rich-text markup. Change collects each
 * distinct tag once, builds its replacement with the GetExchange helpers and ExchangeSizeText,
 * stores it in a dictionary keyed by the tag text, and then replaces every occurrence of each tag
 * in the source. A tag holding DATA(...) becomes that text wrapped in color and size markup;
 * otherwise an IMAGE(...) tag becomes a split marker when requested, and any other tag is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class RichTextChanger
{
	public const string DEF_SPLITER = "-split-";
	public const string DEF_IMAGETAG = "IMAGE:";

	// 色対応表 .
	static readonly Dictionary<string, string> ColorPallet = new Dictionary<string, string>
	{
		{ "black"	, "#000000"	},
		{ "blue1"	, "#6699ff"	},
		{ "blue2"	, "#c1b6ff"	},
		{ "green"	, "#99cc66"	},
		{ "green1"	, "#99cc66"	},
		{ "grey"	, "#999999"	},
		{ "grey1"	, "#bbbbbb"	},
		{ "grey2"	, "#dddddd"	},
		{ "orange"	, "#ff6600"	},
		{ "pink1"	, "#cc3399"	},
		{ "pink2"	, "#ffb6c1"	},
		{ "purple"	, "#cc00ff"	},
		{ "purple1"	, "#9900ff"	},
		{ "purple2"	, "#9966cc"	},
		{ "red"		, "#cc0033"	},
		{ "red1"	, "#cc3333"	},
		{ "yellow"	, "#ffcc00"	},
		{ "yellow1"	, "#ffaa00"	},
		{ "yellow2"	, "#ffff66"	},
		{ "white"	, "#ffffff"	},
	};

	// データ部分抜き出し
	static string GetExchangeData(string srcText){
		// The lazy match with an optional nested group lets the data contain parenthesised parts;
		// e.g. <<DATA(Hi)COLOR(red)>> yields DATA(Hi), and the replace below strips it to Hi. No
		// match gives an empty string.
		Match match = Regex.Match ( srcText , @"DATA\(.*?(\(.*?\).*)*\)", RegexOptions.IgnoreCase);

		if ( match.Success )
		{
			string matchStr = match.Value;
			return Regex.Replace(matchStr,@"^DATA\((?<inner_data>.*)\)",@"${inner_data}", RegexOptions.IgnoreCase);
		}
		return string.Empty;
	}

	// サイズ部分抜き出し
	static string GetExchangeSize(string srcText){
		// [^\(]* stops at an opening parenthesis, so SIZE(0.8) yields 0.8.
		Match match = Regex.Match ( srcText , @"SIZE\([^\(]*\)", RegexOptions.IgnoreCase);

		if ( match.Success )
		{
			string matchStr = match.Value;
			return Regex.Replace(matchStr,@".*?SIZE\((?<inner_data>[^\(]*)\).*",@"${inner_data}", RegexOptions.IgnoreCase);
		}
		return string.Empty;
	}

	// 色部分抜き出し
	static string GetExchangeColor(string srcText){
		Match match = Regex.Match ( srcText , @"COLOR\([^\(]*\)", RegexOptions.IgnoreCase);

		if ( match.Success )
		{
			string matchStr = match.Value;
			return Regex.Replace(matchStr,@".*?COLOR\((?<inner_data>[^\(]*)\).*",@"${inner_data}", RegexOptions.IgnoreCase);
		}
		return string.Empty;
	}

	// イメージタグ部分抜き出し・変換
	static string GetExchangeImage(string srcText){
		Match match = Regex.Match ( srcText , @"IMAGE\([^\(]*\)", RegexOptions.IgnoreCase);

		if ( match.Success )
		{
			string matchStr = match.Value;
			// E.g. IMAGE(icon) gives -split-IMAGE:icon-split-, a marker bracketed by DEF_SPLITER.
			return string.Format( "{0}{1}{2}{0}" , DEF_SPLITER , DEF_IMAGETAG , Regex.Replace(matchStr,@".*?IMAGE\((?<inner_data>[^\(]*)\).*",@"${inner_data}", RegexOptions.IgnoreCase) );
		}
		return string.Empty;
	}

	// サイズ変更
	static string ExchangeSizeText(string srcText ,int fontSize){
		// The three scale names become a share of fontSize by integer division, e.g. 0.8 of 25
		// gives 20 and 0.6 of 25 gives 15. Any other text, including empty, is returned unchanged,
		// and a fontSize of 0 or less returns empty.
		if( fontSize > 0 ){
			switch(srcText){
			case "0.6":
				return (fontSize * 60/100).ToString();
			case "0.8":
				return (fontSize * 80/100).ToString();
			case "1.05":
				return (fontSize * 105/100).ToString();
			}
			return (srcText);
		}
		return string.Empty;
	}

	/// <summary> プリセットを展開 </summary>
	/// <param name="srcText">元テキスト</param> use_image_exchange : IMGタグを終端文字列に変換するか
	public static string Change(string srcText,bool use_image_exchange = false,int fontSize = 0)
	{
		Dictionary<string, string> headder_footer_only = new Dictionary<string, string>();

		// "<<.*?>>" is lazy, so each tag ends at the first >>.
		for (Match match = Regex.Match(srcText, "<<.*?>>", RegexOptions.IgnoreCase) ; match.Success; match = match.NextMatch())
		{
			// A repeated tag is built only once; the final Replace covers all of its occurrences.
			if( ! headder_footer_only.ContainsKey(match.Value) )
			{
				//---------------------------- ヘッダ タグで囲まれた文字列 (終端)
				string sc = GetExchangeData(match.Value);
				if( !string.IsNullOrEmpty(sc) ){

					// 色適用
					string color_name = GetExchangeColor (match.Value);
					// An unknown or missing color name leaves the text uncolored; COLOR(red) wraps
					// it in a color tag holding the palette value for red.
					if( ColorPallet.ContainsKey( color_name ) ){
						sc = string.Format("<color={1}>{0}</color>" , sc , ColorPallet[ color_name ] );
					}

					// サイズ適用
					if( fontSize > 0 ){
						string size_str = GetExchangeSize (match.Value);
						size_str = ExchangeSizeText(size_str , fontSize);
						if( !string.IsNullOrEmpty(size_str) ){
							// The size markup wraps outside the color markup.
							sc = string.Format("<size={1}>{0}</size>" , sc , size_str );
						}
					}

					// 適用済みの値を登録
					headder_footer_only [match.Value] = sc;
				}else{
					//---------------------------- ヘッダ タグで囲まれた文字列 (終端)
					sc = GetExchangeImage (match.Value);
					if(use_image_exchange && !string.IsNullOrEmpty(sc)){
						headder_footer_only [match.Value] = sc;
					}else{
						// Image tags without use_image_exchange, and tags with neither DATA nor
						// IMAGE, map to empty and vanish from the output.
						headder_footer_only [match.Value] = string.Empty;
					}
				}

			}
		}

		string rt = srcText;
		foreach(KeyValuePair<string,string> de in headder_footer_only)
		{
			rt = rt.Replace( de.Key , de.Value );
		}

		return rt;
	}
}
