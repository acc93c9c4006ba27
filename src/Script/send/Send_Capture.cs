/*
 * Sends a choice for a capture record: the record id and the selected option, both strings posted
 * as top-level fields.
 */
namespace send
{
    public class send_Capture : SendBase
    {
        public send_Capture( string trn_hobaku_id, string selection )
        {
            this.trn_hobaku_id = trn_hobaku_id;
			selection_id = selection;
        }

        public string trn_hobaku_id { get; set; }
		public string selection_id { get; set; }
		
		public override void AddForm( UnityEngine.WWWForm form )
		{
			base.AddForm( form );
			
			// ToString on a string returns the same text, and calling it on a null id or selection
			// throws here.
			form.AddField( "trn_hobaku_id",  AES.EncryptAES(trn_hobaku_id.ToString()) );
			form.AddField( "selection", AES.EncryptAES(selection_id.ToString()) );
		}
    }
}
