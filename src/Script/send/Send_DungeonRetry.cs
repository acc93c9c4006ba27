/*
 * Requests a retry for the party selected in the GameManager singleton.
 */
namespace send
{
    public class send_DungeonRetry : SendBase
    {
        public send_DungeonRetry()
        {
			trn_party_id = util.MonoSingleton<GameManager>.instance.selectPartyID;
        }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			
			// The party id is sent in the array-style field dungeon_retry[] rather than under
			// trn_party_id.
			form.AddField("dungeon_retry[]", AES.EncryptAES(trn_party_id.ToString()));
		}

		public long trn_party_id { get; set; }
    }
}
