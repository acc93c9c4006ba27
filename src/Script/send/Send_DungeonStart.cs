/*
 * Builds the dungeon start request in its constructor from the GameManager's selected dungeon and
 * party. It copies the party members' character ids, logs a dungeon start analytics event, and
 * turns the party's carried portable items into parallel id and cost type arrays. AddForm then
 * posts the dungeon and party ids, each nonzero member under its slot index, and each item with
 * its cost type.
 */
using System.Collections.Generic;
using util;

namespace send
{
    public class send_DungeonStart : SendBase
    {
        public send_DungeonStart()
        {
            mst_dungeon_id	= util.MonoSingleton<GameManager>.instance.selectDungeonID;
			trn_party_id	= util.MonoSingleton<GameManager>.instance.selectPartyID;

			var members = PartyDatabase.GetPartyMembers(trn_party_id);
			var m = members.Length;

			characters = new long[m];

			// A slot whose character_stack_id is 0 is kept in the array here and skipped later in
			// AddForm.
			for (int i = 0; i < m; i++)
			{
				characters[i] = members[i].character_stack_id;
			}

			// The analytics event fires every time a request is constructed, even if it is never
			// sent.
			AnalyticsHelper.DungeonStart(new common.Dungeon(MonoSingleton<GameManager>.instance.selectDungeonID));

            //持ち込んでいるアイテム情報を拾う
            Dictionary<int, int> usePortables = DungeonDatabase.GetUsePortables(MonoSingleton<GameManager>.instance.selectPartyID);

            this.items		= new int[usePortables.Count];
			this.itemTypes	= new int[usePortables.Count];

            int tIdx = 0;
            // Keys and values are copied in the dictionary's enumeration order, so items[k] and
            // itemTypes[k] always describe the same entry.
            foreach (int itemID in usePortables.Keys)
            {
                this.items	[tIdx] = itemID;
				this.itemTypes[tIdx] = usePortables[itemID];
				tIdx++;
            }
		}

        public int mst_dungeon_id { get; set; }
		public long trn_party_id { get; set; }
		public long[] characters { get; set; }
		public int[] items { get; set; }
		public int[] itemTypes { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			
			form.AddField("dungeon_start[mst_dungeon_id]", AES.EncryptAES(mst_dungeon_id.ToString()));
			form.AddField("dungeon_start[trn_party_id]", AES.EncryptAES(trn_party_id.ToString()));

			for(int i = 0, total = characters.Length; i < total; i++)
			{
				long chrId = characters[i];

				// Skipped slots keep their index, so members [5, 0, 7] produce entries 0 and 2
				// with no entry 1.
				if(chrId == 0)
				{
					continue;
				}

				form.AddField("dungeon_start[character][" + i + "][trn_character_stack_id]", AES.EncryptAES(chrId.ToString()));
            }

			for(int i = 0, total = items.Length; i < total; i++)
			{
				form.AddField("dungeon_start[item][" + i + "][id]", AES.EncryptAES(items[i].ToString()));
				form.AddField("dungeon_start[item][" + i + "][cost_type]", AES.EncryptAES(itemTypes[i].ToString()));
			}
		}
    }
}
