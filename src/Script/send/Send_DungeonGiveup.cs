/*
 * Reports giving up a dungeon run for the selected party, together with the id of that party's
 * local dungeon log entry 0.
 */
namespace send
{
    public class send_DungeonGiveup : SendBase
    {
        public send_DungeonGiveup()
          {
            trn_party_id = util.MonoSingleton<GameManager>.instance.selectPartyID;
			// The log id is read at construction, which ties the request to the log state at that
			// moment.
			log_no = DungeonDatabase.Get_local_dungeon_logs(trn_party_id, 0).id;
        }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("trn_party_id", AES.EncryptAES(trn_party_id.ToString()));
			form.AddField("log_no", AES.EncryptAES(log_no.ToString()));
		}

		public long trn_party_id { get; set; }
		public int log_no { get; set; }
    }
}
