-- Migrate.db: schema changes for Local.db, run in id order by SqliteManager.CheckMigrate
-- for every id above Local.db's master version (then master.value = id).
-- Default.sql already creates the current schema (version 1), so there is nothing to run yet.
create table migrate (
	id integer primary key,
	query text
);
