/*
 * Requests a dungeon shortcut for the party selected in the GameManager singleton, sending only
 * its party id.
 */
namespace send
{
    public class send_DungeonShortcut : SendBase
    {
        public send_DungeonShortcut()
        {
			trn_party_id = util.MonoSingleton<GameManager>.instance.selectPartyID;
        }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			
			form.AddField("trn_party_id", AES.EncryptAES(trn_party_id.ToString()));
		}

		public long trn_party_id { get; set; }
    }
}
