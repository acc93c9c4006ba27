/*
 * Holds the fields shared by equipment stacks: the id and the owning character stack id, six
 * enchant slots, training values and a lock flag. The id and owner id are kept as serialized
 * strings and parsed to long on every read.
 */
namespace trn
{
	using UnityEngine;

	public class TrnEquipment : TrnBase
	{
		[SerializeField]
		protected string id;					// id
		public long		 ID { get { return long.Parse(id); } }
		/// <summary>
		/// The owner id defaults to "0", so a record whose data never sets it reads as owner 0
		/// instead of failing to parse.
		/// </summary>
		[SerializeField]
		protected string trn_character_stack_id	= "0";
		public long		 Trn_character_stack_id { get { return long.Parse(trn_character_stack_id); } }
		public int 		training_value;		// トレーニング値
		public int 		max_training_value;	// 最大トレーニング値
		public int		training_count;		// トレーニング回数
		public int 		mst_enchant_id_1;	// エンチャント(1枠目)
		public int 		mst_enchant_id_2;	// エンチャント(2枠目)
		public int 		mst_enchant_id_3;	// エンチャント(3枠目)
		public int 		mst_enchant_id_4;	// エンチャント(4枠目)
		public int 		mst_enchant_id_5;	// エンチャント(5枠目)
		public int 		mst_enchant_id_6;	// エンチャント(6枠目)
		/// <summary>
		/// Because isLock is excluded from serialization, it stays 0 after loading unless code sets
		/// it.
		/// </summary>
		[System.NonSerialized]
		public int		isLock;
	}
}
