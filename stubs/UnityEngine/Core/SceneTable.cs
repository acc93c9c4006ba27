// Stand-in for what Unity's scene files held that the code cannot show (no .unity files here): per scene, the
// behaviours at its top that its root class does not reach, and editor values per "Type.field".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SceneTable
	{
		/// <summary>Scene name → type names (short or full) of behaviours added at the top of the scene, in order.</summary>
		public static readonly Dictionary<string, string[]> Extras = new Dictionary<string, string[]>
		{
			// Title, terms, tutorial, login, Loading, Start
			// MyPage, parties, characters, status, logs
			// battlefield, ranking, capture, quests
			// shop, blacksmith, enchant, royal shop
			// gacha, gold purchase
			// temple
			// mailbox, book, options, settings, menu, navigator, sorting
		};

		/// <summary>"Type.field" (short or full type name) → the editor value: an int gives an array's length
		/// (its elements filled like any field), an array gives the elements, anything else the value itself.</summary>
		public static readonly Dictionary<string, object> Values = new Dictionary<string, object>
		{
			// Title, terms, tutorial, login, Loading, Start
			// MyPage, parties, characters, status, logs
			// battlefield, ranking, capture, quests
			// shop, blacksmith, enchant, royal shop
			// gacha, gold purchase
			// temple
			// mailbox, book, options, settings, menu, navigator, sorting
		};

		internal static string[] ExtrasOf(string scene)
		{
			return Extras.TryGetValue(scene, out string[] names) ? names : Array.Empty<string>();
		}

		/// <summary>The editor value of a field declared by declaring, on a component of type type (null when none).</summary>
		internal static object Find(Type type, Type declaring, string field)
		{
			foreach (Type t in new[] { type, declaring })
			{
				if (Values.TryGetValue(t.FullName + "." + field, out object v)) return v;
				if (Values.TryGetValue(t.Name + "." + field, out v)) return v;
			}
			return null;
		}
	}
}
