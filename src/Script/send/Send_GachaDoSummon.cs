/*
 * Requests a summon from one summon series; the series id starts at zero and is set by the caller
 * before AddForm.
 */
namespace send
{
    public class send_GachaDoSummon : SendBase
    {
        public send_GachaDoSummon()
        {
            mst_summon_series_id = 0;
        }

		public int mst_summon_series_id { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("summon_series[mst_summon_series_id]", AES.EncryptAES(mst_summon_series_id.ToString()));
		}
    }
}
