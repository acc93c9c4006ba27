-- Local.db schema: run by SqliteDatabase when persistentDataPath/Local.db is missing
-- (see SqliteManager.Initialize in src/Assets/Scripts/SqliteDatabase.cs).
-- master / mst_version: version ledgers, seeded here.
-- mst_*: master data, refilled per table by master/get (LoadingScene.InsertMstDatabase).
-- trn_*: player data from the server (login, sync, every response carrying stacks).
-- local_*: client-only data.
-- Column types follow how the code writes each value: quoted => text, number => integer, float => real.

-- local schema version (SqliteManager.CheckMigrate runs Migrate.db's migrate rows with a higher id)
create table master (
	key text primary key,
	value text
);
insert into master (key, value) values ('version', '1');

-- master data versions, one row per mst table (LoadingScene updates a table's row after loading it;
-- a version lower than the server's mst_version makes it load the table)
create table mst_version (
	key text primary key,
	version_type integer,
	version text
);
insert into mst_version (key, version_type, version) values
	('mst_accessory', 0, '0'),
	('mst_asset_bundle', 0, '0'),
	('mst_boltac_shop', 0, '0'),
	('mst_character', 0, '0'),
	('mst_class_skill', 0, '0'),
	('mst_composite_skill', 0, '0'),
	('mst_composite_skill_lot', 0, '0'),
	('mst_cost_rate', 0, '0'),
	('mst_dungeon', 0, '0'),
	('mst_dungeon_log_text', 0, '0'),
	('mst_dungeon_series', 0, '0'),
	('mst_enchant', 0, '0'),
	('mst_guard', 0, '0'),
	('mst_item', 0, '0'),
	('mst_jewel', 0, '0'),
	('mst_level', 0, '0'),
	('mst_monster', 0, '0'),
	('mst_navigator', 0, '0'),
	('mst_navigator_words', 0, '0'),
	('mst_organization', 0, '0'),
	('mst_portable', 0, '0'),
	('mst_product', 0, '0'),
	('mst_quest', 0, '0'),
	('mst_revival', 0, '0'),
	('mst_royal_shop', 0, '0'),
	('mst_seed', 0, '0'),
	('mst_seed_effect', 0, '0'),
	('mst_shop_enchant_lot', 0, '0'),
	('mst_soul_forget', 0, '0'),
	('mst_soul_learn', 0, '0'),
	('mst_summon_series', 0, '0'),
	('mst_thought', 0, '0'),
	('mst_ticket', 0, '0'),
	('mst_training', 0, '0'),
	('mst_training_status', 0, '0'),
	('mst_training_stone', 0, '0'),
	('mst_weapon', 0, '0');

-- ============================================================
-- mst_*
-- ============================================================

create table mst_accessory (
	id integer primary key,
	name text,
	kana text,
	category integer,
	storage_type integer,
	rare integer,
	physical_defense integer,
	magic_defense integer,
	evasion_rate integer,
	self_organization_id integer,
	self_thought_id integer,
	enemy_organization_id integer,
	enemy_thought_id integer,
	mst_enchant_id_1 integer,
	mst_enchant_id_2 integer,
	mst_enchant_id_3 integer,
	mst_enchant_id_4 integer,
	mst_enchant_id_5 integer,
	mst_enchant_id_6 integer,
	sale_price integer,
	description text,
	asset_bundle_id integer
);

create table mst_asset_bundle (
	name text primary key,
	android_hash text,
	android_crc text,
	ios_hash text,
	ios_crc text
);

create table mst_boltac_shop (
	id integer primary key,
	kind integer,
	sub_id integer,
	price integer,
	stock integer,
	start_datetime text,
	end_datetime text
);

create table mst_character (
	id integer primary key,
	name text,
	kana text,
	rare integer,
	organization_id integer,
	thought_id integer,
	navi_id integer,
	skill_id text,
	skill_count_max integer,
	str_growth integer,
	vit_growth integer,
	dex_growth integer,
	pie_growth integer,
	agi_growth integer,
	int_growth integer,
	luk_growth integer,
	chara_type integer,
	hp integer,
	str integer,
	vit integer,
	dex integer,
	pie integer,
	agi integer,
	int integer,
	luk integer,
	level integer,
	sex integer,
	hp_lower integer,
	hp_upper integer,
	max_hp integer,
	max_str integer,
	max_vit integer,
	max_dex integer,
	max_pie integer,
	max_agi integer,
	max_int integer,
	max_luk integer,
	sale_amount integer,
	get_flg integer,
	description text,
	asset_bundle_id integer
);

create table mst_class_skill (
	id integer primary key,
	name text,
	rank integer,
	kind integer,
	sub_type_1 integer,
	sub_type_2 integer,
	sub_type_3 integer,
	camp_flg integer,
	condition text,
	range integer,
	fig_level integer,
	ber_level integer,
	lor_level integer,
	sam_level integer,
	hi_ber_level integer,
	hi_lor_level integer,
	hi_sam_level integer,
	pri_level integer,
	mon_level integer,
	bis_level integer,
	sha_level integer,
	hi_mon_level integer,
	hi_bis_level integer,
	hi_sha_level integer,
	mag_level integer,
	sor_level integer,
	dru_level integer,
	sum_level integer,
	hi_sor_level integer,
	hi_dru_level integer,
	hi_sum_level integer,
	thi_level integer,
	arc_level integer,
	bar_level integer,
	nin_level integer,
	hi_arc_level integer,
	hi_bar_level integer,
	hi_nin_level integer,
	effect text
);

create table mst_composite_skill (
	id integer primary key,
	base_skill_id integer,
	material_skill_id integer,
	result_skill_id integer
);

create table mst_composite_skill_lot (
	id integer primary key,
	base_rank integer,
	material_rank integer,
	result_rank integer,
	success_percent real
);

create table mst_cost_rate (
	id integer primary key,
	type integer,
	rare integer,
	rate real,
	cost integer,
	success_percent integer
);

create table mst_dungeon (
	id integer primary key,
	name text,
	series_id integer,
	level integer,
	log_seconds integer,
	floor_num integer,
	log_num integer,
	battle_limit_num integer,
	battle_num_rate real,
	comment text,
	treasure_trap_rank_upper integer,
	treasure_trap_rank_lower integer,
	treasure_trap_clear_rate integer,
	start_datetime text,
	end_datetime text,
	dungeon_type integer,
	week_dungeon_type integer,
	week_set_sunday integer,
	week_set_monday integer,
	week_set_tuesday integer,
	week_set_wednesday integer,
	week_set_thursday integer,
	week_set_friday integer,
	week_set_saturday integer,
	description text,
	sound_name text,
	image_name text,
	icon_name text,
	debug_flg integer,
	initial_flg integer,
	sp_ticket_num integer,
	pos_x integer,
	pos_y integer,
	clear_kouken_point integer,
	difficulty_factor text,
	shortcut_rg integer,
	ranking_flg integer
);

create table mst_dungeon_log_text (
	id integer primary key,
	category integer,
	"order" integer,
	log_text text
);

create table mst_dungeon_series (
	id integer primary key,
	name text,
	type integer,
	difficulty integer,
	ranking_aggregate_flg integer
);

create table mst_enchant (
	id integer primary key,
	name text,
	fix_enchant_flg integer,
	fix_enchant_word text,
	effect_scope integer,
	description text
);

create table mst_guard (
	id integer primary key,
	name text,
	kana text,
	type integer,
	category integer,
	storage_type integer,
	rare integer,
	max_training_value integer,
	physical_defense integer,
	magic_defense integer,
	evasion_rate integer,
	self_organization_id integer,
	self_thought_id integer,
	enemy_organization_id integer,
	enemy_thought_id integer,
	mst_enchant_id_1 integer,
	mst_enchant_id_2 integer,
	mst_enchant_id_3 integer,
	mst_enchant_id_4 integer,
	mst_enchant_id_5 integer,
	mst_enchant_id_6 integer,
	sale_price integer,
	description text,
	asset_bundle_id integer
);

create table mst_item (
	id integer primary key,
	name text,
	kana text,
	storage_type integer,
	effect_value integer,
	sale_price integer,
	description text,
	asset_bundle_id integer
);

create table mst_jewel (
	id integer primary key,
	name text,
	description text,
	asset_bundle_id integer
);

create table mst_level (
	id integer primary key,
	exp text,
	level integer,
	abnormal_cost integer,
	revive_cost integer
);

create table mst_monster (
	id integer primary key,
	name text,
	image_name text
);

create table mst_navigator (
	id integer primary key,
	type integer,
	name text,
	image text,
	start_datetime text,
	end_datetime text
);

create table mst_navigator_words (
	id integer primary key,
	mst_navigator_id integer,
	words_type integer,
	words text,
	place integer,
	content integer,
	target_mst_id integer,
	priority integer,
	recorder_count integer,
	start_datetime text,
	end_datetime text
);

create table mst_organization (
	id integer primary key,
	name text,
	name_short text,
	hp integer,
	str integer,
	vit integer,
	dex integer,
	pie integer,
	agi integer,
	int integer,
	luk integer,
	specific_name text,
	specific_effect_id integer,
	description text
);

create table mst_portable (
	id integer primary key,
	group_id integer,
	class_id integer,
	description text,
	value integer,
	unit text,
	price_rg integer,
	price_adventure_point integer
);

create table mst_product (
	id integer primary key,
	set_name text,
	device_type integer,
	price integer,
	charge_rg integer,
	free_rg integer,
	adventure_point integer,
	description text,
	product_id text,
	app_tizer_id integer
);

create table mst_quest (
	id integer primary key,
	title text,
	description text,
	reward_text text,
	open_type integer,
	icon integer
);

create table mst_revival (
	id integer primary key,
	type integer,
	min integer,
	max integer,
	value integer
);

create table mst_royal_shop (
	id integer primary key,
	set_name text,
	start_datetime text,
	end_datetime text,
	mst_id integer,
	quantity integer,
	price_rg integer,
	description text,
	category integer,
	adventure_point_flg integer,
	stock integer,
	sort integer,
	icon integer
);

create table mst_seed (
	id integer primary key,
	name text,
	description text,
	success_percent integer,
	asset_bundle_id integer
);

create table mst_seed_effect (
	id integer primary key,
	mst_seed_id integer,
	type integer,
	value_1 integer,
	value_2 integer,
	value_3 integer,
	value_4 integer,
	value_5 integer,
	initial_value integer,
	rise integer
);

create table mst_shop_enchant_lot (
	id integer primary key,
	kind integer,
	category integer,
	jewel_id integer
);

create table mst_soul_forget (
	id integer primary key,
	rare integer,
	success_percent integer,
	game_coin integer
);

create table mst_soul_learn (
	id integer primary key,
	rank integer,
	success_percent integer
);

create table mst_summon_series (
	id integer primary key,
	name text,
	start_date text,
	end_date text,
	use_point integer,
	pay_type integer,
	play_count integer,
	special_regulation integer,
	mst_ticket_id integer,
	use_ticket_count integer,
	image_name text,
	image_index integer,
	bonus_play_count integer,
	bonus_ticket_id integer,
	bonus_ticket_count integer
);

create table mst_thought (
	id integer primary key,
	name text,
	kana text,
	description text
);

create table mst_ticket (
	id integer primary key,
	name text,
	description text,
	asset_bundle_id integer
);

create table mst_training (
	id integer primary key,
	training integer,
	success_percent integer,
	success_percent_2 integer,
	game_coin_1 integer,
	game_coin_2 integer
);

create table mst_training_status (
	id integer primary key,
	kind integer,
	sub_id integer,
	training integer,
	offense integer,
	defense integer,
	magic_defense integer
);

create table mst_training_stone (
	id integer primary key,
	name text,
	kind integer,
	value_1 integer,
	value_2 integer,
	value_3 integer,
	value_4 integer,
	value_5 integer,
	value_6 integer,
	value_7 integer,
	value_8 integer,
	value_9 integer,
	value_10 integer,
	description text,
	asset_bundle_id integer
);

create table mst_weapon (
	id integer primary key,
	name text,
	kana text,
	type integer,
	category integer,
	storage_type integer,
	rare integer,
	max_training_value integer,
	min_power integer,
	max_power integer,
	attack_count integer,
	hit integer,
	range integer,
	attack_type text,
	self_organization_id integer,
	self_thought_id integer,
	enemy_organization_id integer,
	enemy_thought_id integer,
	mst_enchant_id_1 integer,
	mst_enchant_id_2 integer,
	mst_enchant_id_3 integer,
	mst_enchant_id_4 integer,
	mst_enchant_id_5 integer,
	mst_enchant_id_6 integer,
	sale_price integer,
	description text,
	asset_bundle_id integer
);

-- ============================================================
-- trn_*
-- ============================================================

create table trn_player (
	name text,
	soul_id text primary key,
	clan_type integer,
	clan_name text,
	birthday text,
	level integer,
	exp text,
	adventure_point integer,
	max_party_number integer,
	max_friend_number integer,
	greeting_text text,
	max_quest_order_number integer,
	max_unique_character_number integer,
	free_rg integer,
	charge_rg integer,
	navi_id text,
	game_coin text,
	invite_count integer,
	invite_present_flg integer,
	tutorial_step integer,
	story_step integer,
	finish_quest_number integer,
	login_count integer,
	max_storage_value integer,
	timelimit_dungeon_start_datetime text
);

create table trn_character_stack (
	id integer primary key,
	mst_character_id integer,
	name text,
	kana text,
	chara_type integer,
	rare integer,
	hp integer,
	str integer,
	dex integer,
	vit integer,
	pie integer,
	int integer,
	agi integer,
	luk integer,
	level integer,
	exp text,
	skill_count_max integer,
	organization_id integer,
	thought_id integer,
	sex integer,
	dead_flg integer,
	abnormal_condition text,
	feelings integer,
	next_exp text,
	isLock integer default 0,
	level_reset_cnt integer default 0
);

-- equipment_*: trn_*_stack ids (0 = empty), skill_*: mst_class_skill ids (0 = empty)
create table trn_player_unit (
	trn_character_stack_id integer primary key,
	equipment_weapon_1 integer default 0,
	equipment_weapon_2 integer default 0,
	equipment_shield integer default 0,
	equipment_helmet integer default 0,
	equipment_armor integer default 0,
	equipment_gloves integer default 0,
	equipment_foot integer default 0,
	equipment_mantle integer default 0,
	equipment_accessories_1 integer default 0,
	equipment_accessories_2 integer default 0,
	equipment_accessories_3 integer default 0,
	skill_1 integer default 0,
	skill_2 integer default 0,
	skill_3 integer default 0,
	skill_4 integer default 0,
	skill_5 integer default 0,
	skill_6 integer default 0,
	skill_7 integer default 0,
	skill_8 integer default 0,
	skill_9 integer default 0,
	skill_10 integer default 0
);

-- trn_character_stack_id: the character holding it (0 = in storage)
create table trn_weapon_stack (
	id integer primary key,
	mst_weapon_id integer,
	training_value integer,
	max_training_value integer,
	training_count integer,
	mst_enchant_id_1 integer,
	mst_enchant_id_2 integer,
	mst_enchant_id_3 integer,
	mst_enchant_id_4 integer,
	mst_enchant_id_5 integer,
	mst_enchant_id_6 integer,
	trn_character_stack_id integer default 0,
	isLock integer default 0
);

create table trn_guard_stack (
	id integer primary key,
	mst_guard_id integer,
	training_value integer,
	max_training_value integer,
	training_count integer,
	mst_enchant_id_1 integer,
	mst_enchant_id_2 integer,
	mst_enchant_id_3 integer,
	mst_enchant_id_4 integer,
	mst_enchant_id_5 integer,
	mst_enchant_id_6 integer,
	trn_character_stack_id integer default 0,
	isLock integer default 0
);

create table trn_accessory_stack (
	id integer primary key,
	mst_accessory_id integer,
	training_value integer,
	training_count integer,
	mst_enchant_id_1 integer,
	mst_enchant_id_2 integer,
	mst_enchant_id_3 integer,
	mst_enchant_id_4 integer,
	mst_enchant_id_5 integer,
	mst_enchant_id_6 integer,
	trn_character_stack_id integer default 0,
	isLock integer default 0
);

create table trn_item_stack (
	id integer primary key,
	mst_item_id integer,
	count integer,
	isLock integer default 0
);

create table trn_jewel_stack (
	id integer primary key,
	mst_jewel_id integer,
	count integer
);

create table trn_seed_stack (
	id integer primary key,
	mst_seed_id integer,
	count integer
);

create table trn_training_stone_stack (
	id integer primary key,
	mst_training_stone_id integer,
	count integer
);

create table trn_ticket_stack (
	id integer primary key,
	mst_ticket_id integer,
	charge_count integer,
	free_count integer
);

-- count: summons the player has made of the series
create table trn_summon_series (
	id integer primary key,
	mst_summon_series_id integer,
	count integer
);

create table trn_royal_shop (
	id integer primary key,
	mst_royal_shop_id integer,
	buy_num integer
);

create table trn_boltac_shop (
	id integer primary key,
	mst_boltac_shop_id integer,
	buy_num integer
);

-- id: mst_character.id met (a known id added again is ignored)
create table trn_character_book (
	id integer primary key on conflict ignore
);

create table trn_devotion (
	trn_character_stack_id integer primary key,
	hp integer,
	vit integer,
	str integer,
	dex integer,
	pie integer,
	agi integer,
	int integer,
	luk integer
);

create table trn_dungeon_release (
	id text primary key,
	mst_dungeon_id integer,
	start_datetime text,
	end_datetime text
);

create table trn_party (
	id integer primary key,
	name text,
	status integer
);

-- ============================================================
-- local_*
-- ============================================================

-- 7 rows a party (position 0 = leader); party_index = rank of trn_party.id
create table local_party_members (
	local_party_id integer,
	party_index integer,
	position integer,
	character_stack_id integer default 0,
	primary key (local_party_id, position)
);

-- items: the tier chosen per portable group, comma-separated (index i = mst_portable.group_id i+1;
-- 0 none, 1-3 class_id paid with adventure point, 4-6 class_id+3 paid with RG)
create table local_party_items (
	local_party_id integer primary key,
	items text
);

create table local_navigator_talk (
	id integer,
	character_id integer,
	recorder_count integer,
	primary key (id, character_id)
);

create table local_navigator_party (
	mst_character_id integer,
	party_index integer primary key,
	priority integer
);

-- one row per dungeon run (response_DungeonStart.dungeon_log[0]); edate: end (wipe-out) time, ddate: return time
create table local_dungeon_logs (
	id integer primary key autoincrement,
	trn_party_id integer,
	mst_dungeon_id integer,
	sdate text,
	edate text,
	ddate text,
	result_rank text
);

-- one row per log entry (LI); title: the entry's title lines resolved from mst_dungeon_log_text
create table local_dungeon_log_details (
	local_dungeon_log_id integer,
	logNo integer,
	detailType integer,
	title text,
	mid1 integer,
	mid2 integer,
	mid3 integer
);

-- one row per message of a log entry (Detail), written positionally: keep the column order
create table local_dungeon_log_tx4 (
	local_dungeon_log_id integer,
	logNo integer,
	tx4_no integer,
	mst_dungeon_log_text_id integer,
	s1 text,
	s2 text,
	s3 text,
	s4 text,
	s5 text,
	primary key (local_dungeon_log_id, logNo, tx4_no)
);

-- captured characters waiting to be talked to (dungeon_result.capture_stack); id = trn_hobaku_id
create table local_capture_characters (
	id text primary key,
	mst_character_id integer,
	message text,
	sengi integer,
	kaiju integer,
	shakuhou integer,
	boost integer
);
