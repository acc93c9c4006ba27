/*
 * Asks for dungeon ranking data for one series, passing the caller's integer ranking type straight
 * through. Both are public fields and can be changed before AddForm.
 */
namespace send
{
    public class send_DungeonrankingGetInfo : SendBase
    {
        public send_DungeonrankingGetInfo(int type, int mst_dungeon_series_id)
        {
            this.type						= type;
			this.mst_dungeon_series_id		= mst_dungeon_series_id;
		}

		public int type;
		public int mst_dungeon_series_id;

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("dungeon_ranking[type]", AES.EncryptAES(type.ToString()));
			form.AddField("dungeon_ranking[mst_dungeon_series_id]", AES.EncryptAES(mst_dungeon_series_id.ToString()));
		}
    }
}
