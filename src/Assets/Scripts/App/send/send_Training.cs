/*
 * Packs a training request: the training stone master id, the storage stack, and how many stones
 * to add. It can be filled field by field or through the three-argument constructor. AddForm
 * appends SendBase's fields, then each value as AES-encrypted text under equipment_training[...].
 */
namespace send
{
	using UnityEngine;
	using trn;

	public class send_Training : SendBase
	{
		public int		mst_training_stone_id;		// トレーニング石が誰層込んでいるか
		public int		trn_storage_stack_id; 	// どこのトレーニング装備に改造するか
		public int		stone_count;					// 石の数

		public send_Training()
		{}
	
		public send_Training(int mst_training_stone_id, int trn_storage_stack_id, int stone_count)
		{
			this.mst_training_stone_id = mst_training_stone_id;
			this.trn_storage_stack_id = trn_storage_stack_id;
			this.stone_count = stone_count;
		}

		public override void AddForm (WWWForm form)
		{
			base.AddForm (form);
			form.AddField ("equipment_training[mst_training_stone_id]", AES.EncryptAES (mst_training_stone_id.ToString ()));
			form.AddField ("equipment_training[trn_storage_stack_id]", AES.EncryptAES (trn_storage_stack_id.ToString ()));
			// stone_count is sent under the key add_training_stone_count, so the form key is not
			// the field name.
			form.AddField ("equipment_training[add_training_stone_count]", AES.EncryptAES (stone_count.ToString ()));
		}
	}
}
