/*
 * Equips one piece: the character stack id, the slot part number and the item's storage stack id
 * are sent as three encrypted equipment fields.
 */
namespace send
{
    public class send_ChangeEquipment : SendBase
    {
        /// <summary>
        /// No range check is made; the part number and both ids are sent exactly as given.
        /// </summary>
        public send_ChangeEquipment(long chrId, int partId, int equipmentId)
        {
            miChrId = chrId;
			miEquipmentPartId = partId;
            miEquipmentId = equipmentId;
        }

        public long miChrId { get; set; }
		public int miEquipmentPartId { get; set; }
		public int miEquipmentId { get; set; }

		public override void AddForm(UnityEngine.WWWForm form)
		{
			base.AddForm(form);

			form.AddField("equipment[trn_character_stack_id]", AES.EncryptAES(miChrId.ToString()));
            form.AddField("equipment[part]", AES.EncryptAES(miEquipmentPartId.ToString()));
			form.AddField("equipment[trn_storage_stack_id]", AES.EncryptAES(miEquipmentId.ToString()));
		}
    }
}
