/*
 * Sets every equipment slot of one character in a single request. The constructor takes weapon,
 * helmet, armor, gloves, foot, mantle and two accessory ids, and AddForm posts all twelve slot
 * fields. The second weapon, the shield and the third accessory have no constructor argument and
 * are always sent as 0.
 */
namespace send
{
    public class send_EquipmentAll : SendBase
    {
        /// <summary>
        /// Arguments are stored as given; nothing here checks that an id fits its slot.
        /// </summary>
        public send_EquipmentAll(long trn_character_stack_id, long weapon_1, long helmet, long armor, long gloves, long foot, long mantle, long accessory_1, long accessory_2)
        {
            this.trn_character_stack_id = trn_character_stack_id;
			this.trn_weapon_1_id = weapon_1;
			// These three are fixed at zero because the properties are private and only this
			// constructor assigns them.
			this.trn_weapon_2_id = 0;
			this.trn_shield_id	= 0;
			this.trn_helmet_id	= helmet;
			this.trn_armor_id = armor;
			this.trn_gloves_id = gloves;
			this.trn_foot_id = foot;
			this.trn_mantle_id = mantle;
			this.trn_accessory_1_id = accessory_1;
			this.trn_accessory_2_id = accessory_2;
			this.trn_accessory_3_id = 0;
		}

		/// <summary>
		/// Private auto-properties, so every value can only come from the constructor.
		/// </summary>
		long trn_character_stack_id { get; set; }
		long trn_weapon_1_id { get; set; }
		long trn_weapon_2_id { get; set; }
		long trn_shield_id { get; set; }
		long trn_helmet_id { get; set; }
		long trn_armor_id { get; set; }
		long trn_gloves_id { get; set; }
		long trn_foot_id { get; set; }
		long trn_mantle_id { get; set; }
		long trn_accessory_1_id { get; set; }
		long trn_accessory_2_id { get; set; }
		long trn_accessory_3_id { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
        {
			base.AddForm(form);
			
			// Every slot is sent on every call, including the three fixed at zero, so the form
			// always has the same thirteen fields after the client block.
			form.AddField("equipment[trn_character_stack_id]", AES.EncryptAES(trn_character_stack_id.ToString()));
			form.AddField("equipment[equipment_weapon_1]", AES.EncryptAES(trn_weapon_1_id.ToString()));
			form.AddField("equipment[equipment_weapon_2]", AES.EncryptAES(trn_weapon_2_id.ToString()));
			form.AddField("equipment[equipment_shield]", AES.EncryptAES(trn_shield_id.ToString()));
			form.AddField("equipment[equipment_helmet]", AES.EncryptAES(trn_helmet_id.ToString()));
			form.AddField("equipment[equipment_armor]", AES.EncryptAES(trn_armor_id.ToString()));
			form.AddField("equipment[equipment_gloves]", AES.EncryptAES(trn_gloves_id.ToString()));
			form.AddField("equipment[equipment_foot]", AES.EncryptAES(trn_foot_id.ToString()));
			form.AddField("equipment[equipment_mantle]", AES.EncryptAES(trn_mantle_id.ToString()));
			form.AddField("equipment[equipment_accessories_1]", AES.EncryptAES(trn_accessory_1_id.ToString()));
			form.AddField("equipment[equipment_accessories_2]", AES.EncryptAES(trn_accessory_2_id.ToString()));
			form.AddField("equipment[equipment_accessories_3]", AES.EncryptAES(trn_accessory_3_id.ToString()));
		}
    }
}
