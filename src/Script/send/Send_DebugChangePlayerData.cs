/*
 * Debug request that posts coin, rg and adventure point values as top-level fields. The public
 * fields are set directly by the caller and otherwise stay at zero.
 */
namespace send
{
    public class send_DebugChangePlayerData : SendBase
    {
        public int game_coin;
		public int free_rg;
		public int charge_rg;
		public int adventure_point;

        public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			
			form.AddField("game_coin", AES.EncryptAES(game_coin.ToString()));
			form.AddField("free_rg", AES.EncryptAES(free_rg.ToString()));
			form.AddField("charge_rg", AES.EncryptAES("0"));
			form.AddField("adventure_point", AES.EncryptAES(adventure_point.ToString()));
		}
    }
}
