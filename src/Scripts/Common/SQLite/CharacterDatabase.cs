/*
 * Reads and updates character data in the local SQLite database through static helpers. Each read
 * builds a SQL string with string.Format or concatenation, runs it through
 * SqliteManager.ExecuteQuery and wraps the first row, or every row, in a model type such as
 * Character, ClassSkill, trn_PlayerUnit or mst_Character. Most single-row lookups return null when
 * the query reports failure or finds no rows. GetEquipmentParams combines a player unit row with
 * its weapon, guard and accessory stacks to total a character's combat figures. The write methods
 * apply server response payloads through TrnManager in a fixed order and stop at the first step
 * that fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Data;

using common;
using mst;
using trn;

public class CharacterDatabase
{
	static Dictionary<string, int> co;

	public CharacterDatabase()
	{

	}

	/// <summary>
	/// キャラクターテーブルからキャラ情報を取得する
	/// </summary>
	/// <returns>The character data.</returns>
	/// <param name="id">Trn character stackId.</param>
	public static Character GetCharacterData(long id)
	{
		string query = string.Format("select * from trn_character_stack where id={0};", id);
		DataTable dt;
		// Unlike the other lookups, both a failed query and a missing row yield a
		// default-constructed Character here, not null, so a caller cannot detect a missing id
		// with a null check.
		if (!SqliteManager.ExecuteQuery(query, out dt)){
			return new Character();
		}
		if(dt.Rows.Count == 0) {
			return new Character();
		}
		return new Character(dt.Rows[0]);
	}

	/// <summary>
	/// キャラクター情報を取得する（キャラクターマスタと結合して取得する）
	/// </summary>
	/// <returns>Character.</returns>
	/// <param name="trn_character_stack_id">Trn character stack identifier.</param>
	public static Character GetCharacterJoinMst(long trn_character_stack_id)
	{
		// Returns every trn_character_stack column plus growth rates, skill cap, asset bundle id,
		// description and the max stat columns from mst_character, so one Character is built from
		// trainee and master data together.
		string query = string.Format("select tcs.*, mcs.str_growth, mcs.vit_growth, mcs.dex_growth, mcs.pie_growth, mcs.agi_growth, mcs.int_growth, mcs.luk_growth,\n" +
			"  mcs.skill_count_max, mcs.asset_bundle_id as asset_bundle_id, mcs.description,\n" +
			"  mcs.max_hp, max_str, max_vit, max_dex, max_pie, max_agi, max_int, max_luk\n" +
			"  from trn_character_stack tcs join mst_character mcs\n" +
			"  on tcs.mst_character_id=mcs.id where tcs.id={0};", trn_character_stack_id);
		DataTable dt;
		if (!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new Character(dt.Rows[0]);
	}

	/// <summary>
	/// キャラクター情報を取得する（trn_player_unitと結合して取得する）
	/// </summary>
	/// <returns>The character joined with the player unit.</returns>
	/// <param name="trn_character_stack_id">Trn character stack identifier.</param>
	public static Character GetCharacterJoinTPU(long trn_character_stack_id)
	{
		// This is an inner join, so a stack row with no matching trn_player_unit row returns no
		// rows and the method returns null.
		string query = string.Format("select * from trn_character_stack tcs\n" +
			"  join trn_player_unit tpu on tcs.id=tpu.trn_character_stack_id\n" +
			"  where tcs.id={0};", trn_character_stack_id);
		DataTable dt;
		if (!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new Character(dt.Rows[0]);
	}

	/// <summary>
	/// 全キャラクターを取得する（マスターとの結合をしない）
	/// </summary>
	/// <returns>List.</returns>
	public static List<Character> GetCharacters()
	{
		// The inner join leaves out any character without a trn_player_unit row. A failed query
		// gives null, but zero matching rows gives an empty list.
		string query = string.Format("select * from trn_character_stack join trn_player_unit on trn_character_stack.id=trn_player_unit.trn_character_stack_id;");
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		List<Character> cs = new List<Character>();
		for(int i=0;i<dt.Rows.Count;i++){
			cs.Add(new Character(dt.Rows[i]));
		}
		return cs;
	}

	/// <summary>
	/// キャラクターのステータスを取得する
	/// </summary>
	/// <returns>The status.</returns>
	/// <param name="trn_character_id">Trn character identifier.</param>
	public static DataRow GetStatus(long trn_character_id)
	{
		// Selects the same columns as GetCharacterJoinMst plus mcs.rare, and returns the raw
		// DataRow so the caller reads columns by name.
		string query = string.Format("select tcs.*, \n" +
			"mcs.str_growth, mcs.vit_growth, mcs.dex_growth, mcs.pie_growth, mcs.agi_growth, mcs.int_growth, mcs.luk_growth, mcs.rare, mcs.skill_count_max, mcs.asset_bundle_id as asset_bundle_id, mcs.description,\n" +
			"mcs.max_hp, max_str, max_vit, max_dex, max_pie, max_agi, max_int, max_luk\n" +
			"from trn_character_stack tcs\n" +
			"Inner join mst_character mcs on tcs.mst_character_id = mcs.id\n" +
			"where tcs.id = {0};", trn_character_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return dt.Rows[0];
	}

	/// <summary>
	/// キャラクターのロック状態を更新する
	/// </summary>
	/// <returns><c>true</c>, if lock was updated, <c>false</c> otherwise.</returns>
	/// <param name="trn_character_id">Trn character identifier.</param>
	/// <param name="bLock">If set to <c>true</c> b lock.</param>
	public static bool UpdateLockFlag(long trn_character_id, bool bLock)
	{
		string idstr = ""+trn_character_id;
		int is_lock = 0;
		// The flag is written as the integer 1 or 0. The format string uses {1} for the flag and
		// {0} for the id, so the argument order differs from the placeholder order.
		if (bLock) is_lock = 1;
		string query = string.Format("update trn_character_stack set isLock={1} where id={0};", idstr, is_lock);
		return SqliteManager.ExecuteNonQuery(query);
	}

	/// <summary>
	/// 出撃メンバー(trn_character_stackテーブルのid)を取得する
	/// </summary>
	/// <returns>The sortie identifier.</returns>
	public static List<long> GetSortieIDs()
	{
		// Keeps only rows whose status is above 1 and skips member slots holding 0. Duplicates are
		// not removed, so a character listed in two qualifying parties appears twice in the
		// result.
		string query = "select character_stack_id from trn_party tp join local_party_members lpm\n" +
			"  on tp.id=lpm.local_party_id where status>1 and character_stack_id>0;";
		DataTable dt;
		if (!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		List<long> l = new List<long>();
		for (int i = 0; i < dt.Rows.Count; i++){
			l.Add(long.Parse(dt.Rows[i]["character_stack_id"].ToString()));
		}
		return l;
	}

	/// <summary>
	/// キャラクターマスタからキャラクター情報を取得する
	/// </summary>
	/// <returns>The master character.</returns>
	/// <param name="mst_character_id">Mst character identifier.</param>
	public static Character GetMasterCharacter(int mst_character_id)
	{
		// Runs the same query as GetMstCharacterData but wraps the row in Character instead of
		// mst_Character.
		string query = string.Format("select * from mst_character where id={0};", mst_character_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new Character(dt.Rows[0]);
	}
	/// <summary>
	/// キャラクターマスタデータを取得する
	/// </summary>
	/// <returns>The mst character data.</returns>
	/// <param name="mst_character_id">Mst character identifier.</param>
	public static mst_Character GetMstCharacterData(int mst_character_id)
	{
		string query = string.Format("select * from mst_character where id={0};", mst_character_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new mst_Character(dt.Rows[0]);
	}

	/// <summary>
	/// トレーナー隊情報を全キャラ分取得する
	/// </summary>
	/// <returns>The player unit param.</returns>
	public static DataTable GetPlayerUnitDataAll()
	{
		string query = string.Format("select * from trn_player_unit;");
		DataTable dt;
		// The boolean result of ExecuteQuery is not checked here; the caller gets whatever table
		// ExecuteQuery placed in dt.
		SqliteManager.ExecuteQuery(query, out dt);
		return dt;
	}

	/// <summary>
	/// トレーナー隊情報を取得する
	/// </summary>
	/// <returns>The player unit param.</returns>
	/// <param name="trn_character_stack_id">Trn character stack identifier.</param>
	public static trn_PlayerUnit GetPlayerUnitData(long trn_character_stack_id)
	{
		string query = string.Format("select * from trn_player_unit where trn_character_stack_id={0};", trn_character_stack_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new trn_PlayerUnit(dt.Rows[0]);
	}

	/// <summary>
	/// 装備品テーブルからキャラの装備品情報を取得する
	/// </summary>
	/// <returns>The equipment params.</returns>
	/// <param name="trn_character_id">Trn character identifier.</param>
	/// <param name="power">Power.</param>
	/// <param name="hit">Hit.</param>
	/// <param name="attack_count">Attack count.</param>
	/// <param name="physical_defence">Physical defence.</param>
	/// <param name="magic_defense">Magic defense.</param>
	/// <param name="evasion_rate">Evasion rate.</param>
	public static void GetEquipmentParams(long trn_character_id,
		out string power,
		out int hit,
		out int attack_count,
		out int physical_defence,
		out int magic_defense,
		out int evasion_rate
	)
	{
		// These defaults are what the caller receives whenever a step below returns early. Every
		// early return also skips the hit and attack_count fallback at the end, so both stay 0 in
		// that case.
		power = "1～2";
		hit = 0;
		attack_count = 0;
		physical_defence = 0;
		magic_defense = 0;
		evasion_rate = 0;

		// 所持装備品情報を取得する
		string query = string.Format("select * from trn_player_unit where trn_character_stack_id={0};", trn_character_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return;
		}
		if(dt.Rows.Count == 0) {
			return;
		}
		trn_PlayerUnit pu = new trn_PlayerUnit(dt.Rows[0]);

		// Equipment slots hold stack ids as strings, and "0" marks an empty slot. A non-empty
		// value that does not parse as a long ends the method, leaving the defaults in place.
		string wid = pu.equipment_weapon_1;
		if (wid != "0") {
			//武器を持っているなら
			//武器情報を取得
			long weaponId;
			if (!long.TryParse(wid, out weaponId)) {
				return;
			}
			// max_training_value comes from the master row while the stack's training_count is 0,
			// and from the stack otherwise. training_offense is the offense of the
			// mst_training_status row whose training equals the stack's training_value, and only
			// when training_value is positive and the weapon has such rows; otherwise it is 0.
			// training_limit is the highest training level, or 0.
			query = string.Format("select *,\n" +
				" (case when t.training_count=0 then mst_weapon.max_training_value else t.max_training_value end) as max_training_value,\n" +
				" case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_weapon_id)>0 \n" +
				"    then (select offense from trn_weapon_stack join mst_training_status m2 on t.mst_weapon_id=m2.sub_id where t.training_value=m2.training)\n" +
				"    else 0\n" +
				"  end as training_offense,\n" +
				"  (select ifnull(max(training), 0) from mst_training_status where sub_id=mst_weapon.id) as training_limit\n" +
				"  from trn_weapon_stack as t join mst_weapon\n" +
				"  on t.mst_weapon_id=mst_weapon.id where t.id={0};", weaponId);
			DataTable dt3;
			if(!SqliteManager.ExecuteQuery(query, out dt3)){
				return;
			}
			if(dt3.Rows.Count == 0) {
				return;
			}
			// Only power, hit and attack_count come from the weapon; the defence figures are
			// filled from guards and accessories below.
			Weapon w = new Weapon(dt3.Rows[0], true);
			power = w.Power;
			hit = w.hit;
			attack_count = w.attack_count;
		}

		//防具情報取得
		List<string> guids = new List<string>();
		// The six armour slots are gathered so one query can fetch all of them at once.
		if (pu.equipment_helmet != "0") guids.Add(pu.equipment_helmet);
		if (pu.equipment_armor != "0") guids.Add(pu.equipment_armor);
		if (pu.equipment_gloves != "0") guids.Add(pu.equipment_gloves);
		if (pu.equipment_shield != "0") guids.Add(pu.equipment_shield);
		if (pu.equipment_mantle != "0") guids.Add(pu.equipment_mantle);
		if (pu.equipment_foot != "0") guids.Add(pu.equipment_foot);

		if (guids.Count > 0) {
			// The same training rules as the weapon query apply here, yielding training_defense
			// and training_magic_defense instead of an offense value.
			query = "select *,\n" +
				"(case when t.training_count=0 then mst_guard.max_training_value else t.max_training_value end) as max_training_value,\n" +
				"  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_guard_id)>0 \n" +
				"    then (select defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n" +
				"    else 0\n" +
				"  end as training_defense,\n" +
				"  case when t.training_value > 0 and (select count() from mst_training_status where sub_id=t.mst_guard_id)>0 \n" +
				"    then (select magic_defense from trn_guard_stack join mst_training_status m2 on t.mst_guard_id=m2.sub_id where t.training_value=m2.training)\n" +
				"    else 0\n" +
				"  end as training_magic_defense,\n" +
				"  (select ifnull(max(training), 0) from mst_training_status where sub_id=mst_guard.id) as training_limit\n" +
				"  from trn_guard_stack as t join mst_guard\n" +
				"  on t.mst_guard_id=mst_guard.id where ";
			// Appends one condition per slot joined by " or ". For example, helmet 12 and armor 40
			// give "where t.id=12 or t.id=40;". If the same id sits in two slots, the OR matches
			// that stack row only once, so its values are added once.
			for (int i=0; i < guids.Count; i++) {
				long guardId;
				if (!long.TryParse(guids[i], out guardId)) {
					return;
				}
				query += "t.id=" + guardId;
				if (i == guids.Count - 1) {
					query += ";";
				} else {
					query += " or ";
				}
			}
			DataTable dt2;
			if(!SqliteManager.ExecuteQuery(query, out dt2)){
				return;
			}
			// No matching guard rows ends the method before accessories are read, so accessory
			// values are not added in that case.
			if(dt2.Rows.Count == 0) {
				return;
			}
			// Physical defence, magic defence and evasion are summed over every returned guard
			// row.
			for (int i=0; i < dt2.Rows.Count; i++) {
				Guard g = new Guard(dt2.Rows[i]);
				physical_defence += g.Physical_defense;
				magic_defense += g.Magic_defense;
				evasion_rate += g.evasion_rate;
			}
		}
	
		//アクセサリー情報を取得
		List<string> accGuids = new List<string>();
		// Two accessory slots are collected and queried the same way as the armour, with one OR
		// condition per id.
		if (pu.equipment_accessories_1 != "0") accGuids.Add(pu.equipment_accessories_1);
		if (pu.equipment_accessories_2 != "0") accGuids.Add(pu.equipment_accessories_2);
		if (accGuids.Count > 0) {
			query = "select * from trn_accessory_stack join mst_accessory\n" +
				"  on trn_accessory_stack.mst_accessory_id=mst_accessory.id where ";
			for (int i=0;i<accGuids.Count;i++) {
				long accessoryId;
				if (!long.TryParse(accGuids[i], out accessoryId)) {
					return;
				}
				query += "trn_accessory_stack.id=" + accessoryId;
				if (i == accGuids.Count - 1) {
					query += ";";
				} else {
					query += " or ";
				}
			}
			DataTable dt4;
			if(!SqliteManager.ExecuteQuery(query, out dt4)){
				return;
			}
			if(dt4.Rows.Count == 0) {
				return;
			}
			for (int i=0; i < dt4.Rows.Count; i++) {
				// Accessory rows are also read through Guard, and their defence and evasion values
				// are added to the guard totals.
				Guard acc = new Guard(dt4.Rows[i]);
				physical_defence += acc.physical_defense;
				magic_defense += acc.magic_defense;
				evasion_rate += acc.evasion_rate;
			}
		}

		// When no weapon contributed, or the weapon's hit and attack count are both 0, the
		// fallback is 100 hit and 1 attack.
		if (hit == 0 && attack_count == 0) {
			hit = 100;
			attack_count = 1;
		}
	}

	//クラススキルマスタデータを取得する
	public static mst_ClassSkill getMstClassSkillData(int mst_class_skill_id)
	{
		// Returns the raw master class skill row as mst_ClassSkill. The left-joined composite data
		// that GetClassSkill adds is not included here.
		string query = string.Format("select * from mst_class_skill where id={0};", mst_class_skill_id);
		DataTable dt;
		if (!SqliteManager.ExecuteQuery(query, out dt))
			return null;
		if (dt.Rows.Count == 0)
			return null;
		return new mst_ClassSkill(dt.Rows[0]);
	}
	/// <summary>
	/// クラススキルマスタからスキル情報を取得する
	/// </summary>
	/// <returns>The class skill.</returns>
	/// <param name="mst_class_skill_id">Mst class skill identifier.</param>
	public static ClassSkill GetClassSkill(int mst_class_skill_id)
	{
		// Left joins mst_composite_skill on rows where this skill is the base. When no composite
		// row exists, ifnull turns base, material and result ids into 0. If several composite rows
		// share the base, only the first returned row is used.
		string query = string.Format("select mcla.*, ifnull(mcom.base_skill_id, 0) base_skill_id, ifnull(mcom.material_skill_id, 0) material_skill_id, ifnull(mcom.result_skill_id, 0) result_skill_id\n" +
			"  from mst_class_skill mcla left join mst_composite_skill mcom on mcla.id=mcom.base_skill_id\n" +
			"  where mcla.id={0};", mst_class_skill_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new ClassSkill(dt.Rows[0]);
	}
	/// <summary>
	/// クラススキルマスタからあるキャラが持つクラススキルを取得する
	/// </summary>
	/// <returns>The class skills.</returns>
	/// <param name="trn_character_stack_id">Trn character stack identifier.</param>
	public static ClassSkill[] GetClassSkills(long trn_character_stack_id)
	{
		// The inner subquery joins each mst_class_skill row to the character's single
		// trn_player_unit row when its id equals any of skill_1 to skill_10. The CASE turns the
		// first matching slot into skill_index 0 to 9. If one id fills two slots, for example
		// skill_2 and skill_5, only index 1 is produced.
		string query = string.Format("select tb4.*,\n" +
			"  ifnull(tb1.base_skill_id, 0) base_skill_id, ifnull(tb1.material_skill_id, 0) material_skill_id, ifnull(tb1.result_skill_id, 0) result_skill_id\n" +
			"  from\n" +
			"    (select\n" +
			"\t  tb2.*,\n" +
			"\t  (case\n" +
			"\t    when id=skill_1 then 0\n" +
			"\t\twhen id=skill_2 then 1\n" +
			"\t\twhen id=skill_3 then 2\n" +
			"\t\twhen id=skill_4 then 3\n" +
			"\t\twhen id=skill_5 then 4\n" +
			"\t\twhen id=skill_6 then 5\n" +
			"\t\twhen id=skill_7 then 6\n" +
			"\t\twhen id=skill_8 then 7\n" +
			"\t\twhen id=skill_9 then 8\n" +
			"\t\twhen id=skill_10 then 9\n" +
			"\t  end) as skill_index\n" +
			"\t  from mst_class_skill tb2\n" +
			"      join (select * from trn_player_unit where trn_character_stack_id={0}) as tb3\n" +
			"      on tb2.id=tb3.skill_1 or tb2.id=tb3.skill_2 or tb2.id=tb3.skill_3 or tb2.id=tb3.skill_4 or tb2.id=tb3.skill_5 or\n" +
			"        tb2.id=tb3.skill_6 or tb2.id=tb3.skill_7 or tb2.id=tb3.skill_8 or tb2.id=tb3.skill_9 or tb2.id=tb3.skill_10) tb4\n" +
			"  left outer join mst_composite_skill tb1 on tb1.base_skill_id=tb4.id\n" +
			"  order by skill_index;", trn_character_stack_id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			// No rows at all, meaning no skills or no player unit, yields null instead of an array
			// of ten empty skills.
			return null;
		}
		// The result always has ten entries positioned by skill_index. Slots with no row get a
		// default ClassSkill, so callers never see a null element.
		ClassSkill[] ret = new ClassSkill[10];
		for (int i = 0; i < dt.Rows.Count; i++) {
			var row = dt.Rows[i];
			ret[int.Parse(row["skill_index"].ToString())] = new ClassSkill(row);
		}
		for(int i = 0; i < 10; i++){
			if(ret[i] == null){
				ret[i] = new ClassSkill();
			}
		}
		return ret;
	}

	/// <summary>
	/// Builds skills from the comma-separated id list in Character.skill_id rather than from the
	/// player unit slots.
	/// </summary>
	public static ClassSkill[] GetInitClassSkills(Character c)
	{
		if (c == null) {
			return null;
		}
		if (string.IsNullOrEmpty(c.skill_id)) {
			return null;
		}
		string query = string.Empty;
		// "3, 8" becomes "select * from mst_class_skill where id=3 union all select * from
		// mst_class_skill where id=8;". Any entry that fails to parse, such as the empty piece
		// after a trailing comma, makes the method return null. Ids with no master row simply
		// produce no row, so the array can be shorter than the id list, and repeated ids produce
		// repeated entries.
		string[] ids = c.skill_id.Split(',');
		for (int i = 0; i < ids.Length; i++) {
			long skillId;
			if (!long.TryParse(ids[i].Trim(), out skillId)) {
				return null;
			}
			query += string.Format("select * from mst_class_skill where id={0}", skillId);
			if (i < ids.Length - 1) {
				query+=" union all ";
			}
		}
		query+=";";
		DataTable dt;
		if (!SqliteManager.ExecuteQuery(query, out dt)) {
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		ClassSkill[] ret = new ClassSkill[dt.Rows.Count];
		for (int i = 0; i < dt.Rows.Count; i++) {
			ret[i] = new ClassSkill(dt.Rows[i]);
		}
		return ret;
	}

	/// <summary>
	/// キャラクターを持っている数を取得する
	/// </summary>
	/// <returns>The stack count.</returns>
	public static int GetStackCount()
	{
		string query = "select count(*) from trn_character_stack";
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return 0;
		}
		// The value is read through the column name "count(*)", which is the name SQLite gives the
		// unaliased aggregate.
		return int.Parse(dt.Rows[0]["count(*)"].ToString());
	}

	/// <summary>
	/// Returns trn_character_stack ids ordered by a display label. Each label maps to a fixed
	/// column, so the caller's string never reaches the SQL text; unknown labels fall back to id.
	/// </summary>
	public static long[] GetCharacters(string sortName, int order = -1)
	{
		string column;

		switch(sortName)
		{
		case "部隊":
			// For the party label, party members come first, ordered by party_index in the given
			// direction (1 is ascending, anything else is descending) and then by position.
			string q = string.Format("select character_stack_id from local_party_members\n" +
				"  where character_stack_id>0 order by party_index {0}, position asc;",
				order == 1 ? "asc" : "desc");
			DataTable dt2;
			if (!SqliteManager.ExecuteQuery(q, out dt2)) {
				return null;
			}
			List<long> l = new List<long>();
			for (int i=0;i<dt2.Rows.Count;i++) {
				l.Add(long.Parse(dt2.Rows[i]["character_stack_id"].ToString()));
			}
			string q2 = string.Format("select id from trn_character_stack order by rare desc, mst_character_id asc;");
			DataTable dt3;
			if (!SqliteManager.ExecuteQuery(q2, out dt3)) {
				return null;
			}
			List<long> l2 = new List<long>();
			for (int i=0;i<dt3.Rows.Count;i++) {
				l2.Add(long.Parse(dt3.Rows[i]["id"].ToString()));
			}
			// Ids already listed are removed from the full list, which is ordered by rare
			// descending and then mst_character_id. The rest is appended after the party members.
			// For example, party [5, 2] and full list [2, 9, 5, 7] give [5, 2, 9, 7].
			for (int i=0;i<l.Count;i++) {
				l2.Remove(l[i]);
			}
			l.AddRange(l2);
			return l.ToArray();
		case "レア":
			column = "rare"; break;
		case "レベル":
			column = "level"; break;
		case "入手":
			column = "id"; break;
		case "体力":
			column = "hp"; break;
		case "撃剣":
			column = "str"; break;
		case "防御":
			column = "vit"; break;
		case "銃術":
			column = "dex"; break;
		case "医術":
			column = "pie"; break;
		case "俊敏":
			column = "agi"; break;
		case "学識":
			column = "int"; break;
		case "命運":
			column = "luk"; break;
		case "スキル数":
			// Counts how many of skill_1 to skill_10 are non-zero and sorts by that count, highest
			// first. The inner join leaves out stacks without a player unit row.
			string q3 = "select *, \n" +
				"(\n" +
				"(case when skill_1 != 0 then 1 else 0 end)+\n" +
				"(case when skill_2 != 0 then 1 else 0 end)+\n" +
				"(case when skill_3 != 0 then 1 else 0 end)+\n" +
				"(case when skill_4 != 0 then 1 else 0 end)+\n" +
				"(case when skill_5 != 0 then 1 else 0 end)+\n" +
				"(case when skill_6 != 0 then 1 else 0 end)+\n" +
				"(case when skill_7 != 0 then 1 else 0 end)+\n" +
				"(case when skill_8 != 0 then 1 else 0 end)+\n" +
				"(case when skill_9 != 0 then 1 else 0 end)+\n" +
				"(case when skill_10 != 0 then 1 else 0 end)\n" +
				") as skill_count\n" +
				"from trn_player_unit join trn_character_stack on trn_player_unit.trn_character_stack_id=trn_character_stack.id \n" +
				"order by skill_count desc, mst_character_id asc;";
			DataTable dt;
			if (!SqliteManager.ExecuteQuery(q3, out dt)) {
				return null;
			}
			long[] l3 = new long[dt.Rows.Count];
			for (int i=0; i<dt.Rows.Count; i++) {
				l3[i] = long.Parse(dt.Rows[i]["id"].ToString());
			}
			return l3;
		default:
			column = "id"; break;
		}

		// The order argument is not used here, so column sorts are always descending, with
		// mst_character_id ascending to break ties.
		string query = string.Format("select id from trn_character_stack order by cast({0} as unsigend) {1}, mst_character_id asc;",
			column,
			"desc");
		DataTable dt4;
		if (!SqliteManager.ExecuteQuery(query, out dt4)) {
			return null;
		}
		long[] l5 = new long[dt4.Rows.Count];
		for (int i=0; i<dt4.Rows.Count; i++) {
			l5[i] = long.Parse(dt4.Rows[i]["id"].ToString());
		}
		return l5;
	}

	public static mst_Organization GetMstOrganization(int id)
	{
		// Single master-row lookup by id; null on failure or when no row matches.
		string query = string.Format("select * from mst_organization where id = {0};", id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new mst_Organization(dt.Rows[0]);
	}

	/// <summary>
	/// mst_Thoughtを取得する
	/// </summary>
	/// <param name="id">mst_Thoughtのid</param>
	/// <returns>mst_Thought</returns>
	public static mst_Thought GetMstThought(int id)
	{
		string query = string.Format("select * from mst_thought where id = {0};", id);
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0) {
			return null;
		}
		return new mst_Thought(dt.Rows[0]);
	}

	public static List<CharacterBook> GetCharacterBookList(){
		List<CharacterBook> cbl = new List<CharacterBook>();
		// Lists every master character with display set to the matching trn_character_book id, or
		// 0 when that character has no book row. A failed query returns an empty list, not null.
		string q = @"
select
	m.id, m.name, ifnull(t.id, 0) as display
from
	mst_character as m
left outer join
	trn_character_book as t
on
	m.id = t.id
order by
	m.id asc";
		DataTable dt;
		if(SqliteManager.ExecuteQuery(q, out dt)){
			foreach(DataRow dr in dt.Rows){
				CharacterBook cb = new CharacterBook(dr);
				cbl.Add(cb);
			}
		}
		return cbl;
	}

	/// <summary>
	/// レベルに対する累計経験値を取得する
	/// </summary>
	/// <returns>レベルと経験値の要素を持った辞書</returns>
	/// <param name="characters">参照するキャラクター</param>
	public static Dictionary<int, int> GetCurrentExp(trn_CharacterStack[] characters)
	{
		// Builds one OR condition per character level. For example, levels 3, 7 and 3 give
		// "level=3 or level=7 or level=3;". mst_level rows match once each, and the ContainsKey
		// check keeps only the first exp seen for any level that appears in more than one row.
		string query = "select level, exp from mst_level where ";
		for(int i=0;i<characters.Length;i++){
			query += "level=" + characters[i].level;
			if(i < characters.Length - 1){
				query += " or ";
			}else{
				query += ";";
			}
		}
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt)){
			return null;
		}
		if(dt.Rows.Count == 0){
			return null;
		}
		Dictionary<int, int> levels = new Dictionary<int, int>();
		for(int i=0;i<dt.Rows.Count;i++){
			int lv = int.Parse(dt.Rows[i]["level"].ToString());
			int exp = int.Parse(dt.Rows[i]["exp"].ToString());
			if(levels.ContainsKey(lv)){
				continue;
			}
			levels.Add(lv, exp);
		}
		return levels;
	}

	/// <summary>
	/// 指定したキャラを送り出したときに帰還る金額を取得する
	/// </summary>
	/// <returns><c>true</c>, if farewell game coin was gotten, <c>false</c> otherwise.</returns>
	/// <param name="selectIDs">Trn character stack identifier.</param>
	public static bool GetFarewellGameCoin(List<long> selectIDs, out int price)
	{
		price = 0;
		// An empty selection returns true with price 0 without querying the database.
		if(selectIDs.Count == 0)
		{
			return true;
		}
		// Sums sale_amount over the chosen stacks, for example "where trn_character_stack.id=4 or
		// trn_character_stack.id=9;". An id repeated in the list is matched, and so counted, once.
		string query = "select sum(mst_character.sale_amount) as price from mst_character\n" +
			"  join trn_character_stack on mst_character.id=trn_character_stack.mst_character_id where ";
		for(int i=0;i<selectIDs.Count;i++)
		{
			query += "trn_character_stack.id=" + selectIDs[i];
			if(i < selectIDs.Count - 1)
			{
				query += " or ";
			}else{
				query += ";";
			}
		}
		
		DataTable dt;
		if(!SqliteManager.ExecuteQuery(query, out dt))
		{
			return false;
		}
		if(dt.Rows.Count == 0)
		{
			return false;
		}
		price = int.Parse(dt.Rows[0]["price"].ToString());
		return true;
	}

	/// <summary>
	/// ローカルデータベースに格納されている装備品情報を更新する
	/// </summary>
	/// <returns><c>true</c>, if execute was changed, <c>false</c> otherwise.</returns>
	/// <param name="rsp">Rsp.</param>
	public static bool SkillChange(response.response_SoulLearn rsp)
	{
		//装備品情報を更新する
		if(!TrnManager.Update<trn_CharacterStack>(rsp.trn_character_stack.update)){
			return false;
		}
		if(!TrnManager.Delete<trn_CharacterStack>(rsp.trn_character_stack.delete)){
			return false;
		}
		if(!TrnManager.Delete<trn_Devotion>(rsp.trn_devotion.delete)){
			return false;
		}
		if(!TrnManager.Update<trn_PlayerUnit>(rsp.trn_player_unit.update)){
			return false;
		}
		if(!TrnManager.Delete<trn_PlayerUnit>(rsp.trn_player_unit.delete)){
			return false;
		}
		if(!TrnManager.Update<trn_WeaponStack>(rsp.trn_weapon_stack.update)){
			return false;
		}
		if(!TrnManager.Update<trn_GuardStack>(rsp.trn_guard_stack.update)){
			return false;
		}
		if(!TrnManager.Update<trn_AccessoryStack>(rsp.trn_accessory_stack.update)){
			return false;
		}
		return true;
	}

	/// <summary>
	/// ローカルデータベースに格納されている装備品情報を更新する
	/// </summary>
	/// <returns><c>true</c>, if execute was changed, <c>false</c> otherwise.</returns>
	/// <param name="rsp">Rsp.</param>
	public static bool SkillDelete(response.response_SoulForget rsp)
	{
		//装備品情報を更新する
		if(!TrnManager.Update<trn_CharacterStack>(rsp.trn_character_stack.update)){
			return false;
		}
		if(!TrnManager.Delete<trn_CharacterStack>(rsp.trn_character_stack.delete)){
			return false;
		}
		if(!TrnManager.Delete<trn_Devotion>(rsp.trn_devotion.delete)){
			return false;
		}
		if(!TrnManager.Update<trn_PlayerUnit>(rsp.trn_player_unit.update)){
			return false;
		}
		if(!TrnManager.Delete<trn_PlayerUnit>(rsp.trn_player_unit.delete)){
			return false;
		}
		if(!TrnManager.Update<trn_WeaponStack>(rsp.trn_weapon_stack.update)){
			return false;
		}
		if(!TrnManager.Update<trn_GuardStack>(rsp.trn_guard_stack.update)){
			return false;
		}
		if(!TrnManager.Update<trn_AccessoryStack>(rsp.trn_accessory_stack.update)){
			return false;
		}
		return true;
	}

	/// <summary>
	/// 治療・蘇生が必要なキャラクターがいるかどうかを判定する
	/// キャラクターの死亡状態・状態異常から判定する
	/// </summary>
	/// <returns><c>true</c>, if need temple was ised, <c>false</c> otherwise.</returns>
	/// <param name="need_treatment">Need treatment.</param>
	/// <param name="need_revive">Need revive.</param>
	public static bool IsNeedTemple(out int need_treatment, out int need_revive) {
		need_treatment = 0;
		need_revive = 0;
		// need_treatment counts stacks with dead_flg of 1 or 2, or with abnormal_condition
		// different from the sixteen-zero string. need_revive counts stacks whose dead_flg is
		// exactly 3. Both subqueries run in one statement, so the result is a single row.
		string q = "select\n" +
			"  (select count(*) from trn_character_stack where (dead_flg>0 and dead_flg<3) or abnormal_condition!='0000000000000000') as need_treatment,\n" +
			"  (select count(*) from trn_character_stack where dead_flg=3) as need_revive";
		DataTable dt;
		if (!SqliteManager.ExecuteQuery(q, out dt)) {
			return false;
		}
		if (dt.Rows.Count == 0) {
			return false;
		}
		need_treatment = int.Parse(dt.Rows[0]["need_treatment"].ToString());
		need_revive = int.Parse(dt.Rows[0]["need_revive"].ToString());
		// Both counts are set before this test, so callers get the numbers even when the method
		// returns false.
		return (need_treatment > 0 || need_revive > 0);
	}

	/// <summary>
	/// 装備品変更をローカルに反映する
	/// </summary>
	/// <returns><c>true</c>, if equipment was changed, <c>false</c> otherwise.</returns>
	/// <param name="rsp">Rsp.</param>
	public static bool ChangeEquipment(response.response_ChangeEquipment rsp)
	{
		//装備品情報を更新する
		if(!TrnManager.Update<trn_PlayerUnit>(rsp.trn_player_unit.update)){
			return false;
		}
		if(!TrnManager.Update<trn_WeaponStack>(rsp.trn_weapon_stack.update)){
			return false;
		}
		if(!TrnManager.Update<trn_GuardStack>(rsp.trn_guard_stack.update)){
			return false;
		}
		if(!TrnManager.Update<trn_AccessoryStack>(rsp.trn_accessory_stack.update)){
			return false;
		}
		return true;
	}

}
