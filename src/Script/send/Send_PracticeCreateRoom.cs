/*
 * Creates a practice room from a character. The constructor copies its master id, level and eight
 * stats into private fields, and AddForm posts each one under the practice key.
 */
namespace send
{
    public class send_PracticeCreateRoom : SendBase
    {
        public send_PracticeCreateRoom(common.Character character)
        {
            // Values are copied at construction, so changes made to the character afterwards are
            // not sent.
            mst_character_id = character.mst_character_id;
			hp = character.hp;
			str = character.str;
			vit = character.vit;
			dex = character.dex;
			pie = character.pie;
			agi = character.agi;
			@int = character.@int;
			luk = character.luk;
			level = character.level;
		}

		int mst_character_id, hp, str, vit, dex, pie, agi, @int, luk, level;
		
        public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);
			form.AddField("practice[mst_character_id]", AES.EncryptAES(mst_character_id.ToString()));
			form.AddField("practice[hp]", AES.EncryptAES( hp.ToString()) );
			form.AddField("practice[str]", AES.EncryptAES( str.ToString()) );
			form.AddField("practice[vit]", AES.EncryptAES( vit.ToString()) );
			form.AddField("practice[dex]", AES.EncryptAES( dex.ToString()) );
			form.AddField("practice[pie]", AES.EncryptAES( pie.ToString()) );
			form.AddField("practice[agi]", AES.EncryptAES( agi.ToString()) );
			// The field needs the @ prefix because int is a C# keyword, but the form key is plain
			// int.
			form.AddField("practice[int]", AES.EncryptAES( @int.ToString()) );
			form.AddField("practice[luk]", AES.EncryptAES( luk.ToString() ) );
			form.AddField("practice[level]", AES.EncryptAES( level.ToString() ) );
		}
    }
}
