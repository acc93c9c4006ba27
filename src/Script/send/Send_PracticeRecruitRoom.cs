/*
 * Joins or recruits for a practice room by number, optionally with a character's eight stats.
 * Without a character, every stat is sent as 0.
 */
namespace send
{
    public class send_PracticeRecruitRoom : SendBase
    {
        public send_PracticeRecruitRoom(string room_no, common.Character character = null)
        {
            this.room_no = room_no;
			
			// A null or empty room number becomes "0".
			if(string.IsNullOrEmpty(room_no))
			{
			    this.room_no = "0";
			}
			else if(!room_no.Equals("0") && room_no.Length < 5)
			{
                this.room_no = $"{int.Parse(room_no):D5}";
			}
			
			// Returning here leaves every stat at its default of 0.
			if(character == null)
			{
			    return;
			}
			
			hp = character.hp;
			str = character.str;
			vit = character.vit;
			dex = character.dex;
			pie = character.pie;
			agi = character.agi;
			@int = character.@int;
			luk = character.luk;
        }

        int hp, str, vit, dex, pie, agi, @int, luk;
        string room_no = "0"; //部屋番号

		public override void AddForm(UnityEngine.WWWForm form)
		{
		    base.AddForm(form);
            form.AddField("practice[room_no]", AES.EncryptAES(room_no));
            form.AddField("practice[hp]", AES.EncryptAES( hp.ToString()) );
			form.AddField("practice[str]", AES.EncryptAES( str.ToString() ) );
			form.AddField("practice[vit]", AES.EncryptAES( vit.ToString() ) );
			form.AddField("practice[dex]", AES.EncryptAES( dex.ToString() ) );
			form.AddField("practice[pie]", AES.EncryptAES( pie.ToString() ) );
			form.AddField("practice[agi]", AES.EncryptAES( agi.ToString() ) );
			form.AddField("practice[int]", AES.EncryptAES( @int.ToString() ) );
			form.AddField("practice[luk]", AES.EncryptAES( luk.ToString() ) );
        }
    }
}
