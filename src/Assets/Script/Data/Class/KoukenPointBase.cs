/*
 * Tracks contribution points: a player total against a maximum, one entry per dungeon loaded from
 * mst_dungeon, and a reward ladder supplied by the caller. Reset must run before
 * UpdateKoukenPointBase, because updates only overwrite dungeons already in the list and skip
 * unknown ids. Per-dungeon and per-series progress is read back by linear search on id. The reward
 * helpers pair an index from ResentRewardIndex with the thresholds on either side of the current
 * total.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using common;

namespace common
{
	public class KoukenPointBase
	{
		int koukenPoint;
		int maxKoukenPoint;
		List<DungeonKouken> dungeonKoukens = new List<DungeonKouken>();

		public response.KoukenReward[] koukenRewards { get; private set; }

		public KoukenPointBase()
		{
		}

		public void Reset()
		{
			string sql = "select id, series_id, clear_kouken_point from mst_dungeon;";
			DataTable dt;
			// A failed query returns before the clear, so the previously loaded dungeons stay in
			// place.
			if (!SqliteManager.ExecuteQuery(sql, out dt))
				return;

			dungeonKoukens.Clear();

			for (int i = 0; i < dt.Rows.Count; ++i) {
				DataRow dr = dt.Rows [i];

				// Every dungeon starts at 0 points; real values arrive later through
				// UpdateKoukenPointBase.
				dungeonKoukens.Add(new DungeonKouken(new trn.trn_DungeonKouken(int.Parse(dr["id"].ToString()), 0), 
				                                          int.Parse(dr["series_id"].ToString()),
				                                          int.Parse(dr["clear_kouken_point"].ToString()) ));
			}
		}

		public void SetupRewards(response.KoukenReward[] rewards)
		{
			koukenRewards = rewards;
		}

		public void UpdateKoukenPointBase(int koukenPoint, trn.trn_DungeonKouken[] trn_dungeon_kouken)
		{
			this.koukenPoint = koukenPoint;
			if (trn_dungeon_kouken == null)
				return;
			for (int i = 0; i < trn_dungeon_kouken.Length; ++i) {
				int index = SearchIndex(trn_dungeon_kouken [i].mst_dungeon_id);
				if (index < 0) {
					continue;
				}
				dungeonKoukens [index].kouken_point = trn_dungeon_kouken [i].kouken_point;
			}
		}

		/// <summary>
		/// Linear scan that returns the first matching position, or -1 if there is none.
		/// </summary>
		int SearchIndex(int mst_dungeon_id)
		{
			if (dungeonKoukens == null)
				return -1;
			for (int i = 0; i < dungeonKoukens.Count; ++i) {
				if (dungeonKoukens [i].mst_dungeon_id == mst_dungeon_id)
					return i;
			}
			return -1;
		}

		public int KoukenPoint {
			get {
				return koukenPoint;
			}
			set {
				koukenPoint = value;
			}
		}

		public int GetDungeonKoukenPoint(int mst_dungeon_id)
		{
			if (dungeonKoukens == null)
				return 0;
			for (int i = 0; i < dungeonKoukens.Count; ++i) {
				DungeonKouken data = dungeonKoukens [i];
				if (data.mst_dungeon_id == mst_dungeon_id) {
					return data.kouken_point;
				}
			}
			return 0;
		}

		public def.DungeonClearStatus GetDungeonClearStatus(int mst_dungeon_id)
		{
			if (dungeonKoukens == null)
				return def.DungeonClearStatus.NotClear;
			for (int i = 0; i < dungeonKoukens.Count; ++i) {
				DungeonKouken data = dungeonKoukens [i];
				if (data.mst_dungeon_id == mst_dungeon_id) {
					return data.ClearStatus;
				}
			}
			return def.DungeonClearStatus.NotClear;
		}
		
		public float GetDungeonPercent(int mst_dungeon_id)
		{
			if (dungeonKoukens == null)
				return 0f;
			for (int i = 0; i < dungeonKoukens.Count; ++i) {
				DungeonKouken data = dungeonKoukens [i];
				if (data.mst_dungeon_id == mst_dungeon_id) {
					return data.Percent;
				}
			}
			return 0f;
		}
		
		/// <summary>
		/// Gives the fraction of the series' dungeons that are cleared: 1 cleared out of 4 gives
		/// 0.25. A series with no dungeons returns 0 instead of dividing.
		/// </summary>
		public float GetSeriesPercent(int series_id)
		{
			if (dungeonKoukens == null)
				return 0f;

			int successfulCount = 0;
			int totalCount = 0;
			for (int i = 0; i < dungeonKoukens.Count; ++i) {
				DungeonKouken data = dungeonKoukens [i];
				if (data.series_id == series_id) {
					totalCount++;
					if(data.IsClear)
						successfulCount++;
				}
			}

			if (totalCount == 0)
				return 0f;
			return 1f * successfulCount / totalCount;
		}

		public float TotalPercent
		{
			get
			{
				// Uses float division, so a maximum of 0 yields infinity or NaN rather than
				// throwing.
				return 1f * koukenPoint / maxKoukenPoint;
			}
		}

		public int MaxKoukenPoint
		{
			get
			{
				return maxKoukenPoint;
			}
			set
			{
				maxKoukenPoint = value;
			}
		}

		/// <summary>
		/// Gives the index of the first reward whose threshold exceeds the current total, or -1
		/// when every threshold is reached or no rewards are set. With thresholds 100, 300 and 600
		/// and a total of 350, the result is 2.
		/// </summary>
		public int ResentRewardIndex
		{
			get
			{
				if (this.koukenRewards == null)
					return -1;
				for (int i = 0; i < this.koukenRewards.Length; ++i)
				{
					if (this.koukenRewards [i].kouken_point > this.koukenPoint)
						return i;
				}
				return -1;
			}
		}

		/// <summary>
		/// Gives the threshold before index, 300 for index 2 in that example. It returns 0 for
		/// index 0 or below, for a missing ladder, or for one with fewer than two entries.
		/// </summary>
		public int GetBeforeKoukenPoint(int index)
		{
			if (index <= 0)
				return 0;
			if (koukenRewards == null)
				return 0;
			if (koukenRewards.Length < 2)
				return 0;
			return koukenRewards [index - 1].kouken_point;
		}

		/// <summary>
		/// Gives the threshold at index itself, 600 in that example; an index of -1 from
		/// ResentRewardIndex maps to 0.
		/// </summary>
		public int GetNextKoukenPoint(int index)
		{
			if (koukenRewards == null)
				return 0;
			if (koukenRewards.Length < 2)
				return 0;
			if(index < 0)
				return 0;
			return koukenRewards [index].kouken_point;
		}

		/// <summary>
		/// Gives the description at index, or an empty string under the same guards as the
		/// threshold helpers.
		/// </summary>
		public string GetReward(int index)
		{
			if(koukenRewards == null)
				return string.Empty;
			if(koukenRewards.Length < 2)
				return string.Empty;
			if(index < 0)
				return string.Empty;
			return koukenRewards [index].description;
		}
	}

	public class DungeonKouken
	{
		public int mst_dungeon_id;
		public int kouken_point;
		public int series_id;
		public int clear_kouken_point;

		public DungeonKouken(trn.trn_DungeonKouken tdk, int series_id, int clear_kouken_point)
		{
			mst_dungeon_id = tdk.mst_dungeon_id;
			kouken_point = tdk.kouken_point;
			this.series_id = series_id;
			this.clear_kouken_point = clear_kouken_point;
		}

		/// <summary>
		/// Progress toward clear_kouken_point, capped at 1: 30 of 60 gives 0.5 and 90 of 60 gives
		/// 1. A threshold of 0 gives 0.
		/// </summary>
		public float Percent
		{
			get
			{
				if(clear_kouken_point == 0)
					return 0f;
				return kouken_point > clear_kouken_point ? 1f : 1f * kouken_point / clear_kouken_point;
			}
		}

		public bool IsClear
		{
			get
			{
				return kouken_point >= clear_kouken_point;
			}
		}

		/// <summary>
		/// Percent is checked first, so a threshold of 0 reports NotClear even though IsClear
		/// holds. Otherwise 0 points is NotClear, partial progress is Clear, and reaching the
		/// threshold is Complete.
		/// </summary>
		public def.DungeonClearStatus ClearStatus
		{
			get
			{
				if (Percent == 0f) {
					return def.DungeonClearStatus.NotClear;
				}
				else if (IsClear) {
					return def.DungeonClearStatus.Complete;
				}
				else {
					return def.DungeonClearStatus.Clear;
				}
			}
		}
	}
}
