/*
 * Zooms the battlefield map onto a series and back, and tells the normal dungeon panel when each
 * animation ends. Start reads each series' position and scale from a tab-separated text asset in
 * Resources and records the map's starting local position and scale. ZoomIn tweens scale and local
 * position to the series entry over 0.44 s; ZoomOut tweens back to the recorded defaults over 0.34
 * s. When the move tween ends, iTween calls the named oncomplete method on this GameObject. That
 * method forwards to normalDungeonPanel.CompleteZoomIn or CompleteZoomOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using BattleField;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using def;

namespace BattleField
{
    public class BattleFieldMapZoom : MonoBehaviour
    {
    	/// <summary>
    	/// 通常系シリーズパネル
    	/// </summary>
    	[SerializeField]
    	BattleFieldMapNormalDungeonPanel normalDungeonPanel;
    	/// <summary>
    	/// 地図のRectTransform
    	/// </summary>
    	[SerializeField]
    	RectTransform rectTransform;

		// 元の位置
		private Vector2 defaultLocalPosition;

		// 元のスケール
		private Vector3 defaultScale;

		// ズームインしているか
		public bool isZoomIn = false;

		/// <summary>
		/// key -> series_id, value -> ズーム位置 & サイズ
		/// </summary>
    	private Dictionary<int, MapInfo> mapInfoData = new Dictionary<int, MapInfo>();

        #region Monobehaviour functions
        /// <summary>
        /// スタート時
        /// </summary>
        void Start()
    	{
    		TextAsset textasset = Resources.Load ("Data/mapZoomData") as TextAsset;
    		string[] values = textasset.text.GetLineEndingToLF().Split('\n');

            for ( int i = 0; i < values.Length; ++i )
            {
                string[] value = values[i].Split('\t');

                mapInfoData.Add(int.Parse(value[0]), new MapInfo( int.Parse(value[1]), int.Parse(value[2]), float.Parse(value[3])));
            }
			
			// default位置設定
			this.defaultLocalPosition = new Vector2(rectTransform.localPosition.x, rectTransform.localPosition.y);
			this.defaultScale = rectTransform.localScale;
    	}
        #endregion

        /// <summary>
        /// ズームイン
        /// </summary>
        /// <param name="series_id">Series_id.</param>
        public void ZoomIn(int series_id)
    	{
			isZoomIn = true;
    		iTween.Stop(this.gameObject);
    		// The indexer throws KeyNotFoundException for a series id that has no line in the
    		// data.
    		MapInfo info = mapInfoData[series_id];

    		Hashtable paramScale = iTween.Hash("x", info.scale, "y", info.scale, "time", 0.44f, "easetype", iTween.EaseType.easeInQuart);
    		iTween.ScaleTo(this.gameObject, paramScale);

            // Only the position tween carries the completion callback. Both tweens share the same
            // duration, so the scale tween has also finished when it fires.
            Hashtable paramPosition = iTween.Hash("x", info.x, "y", info.y, "time", 0.44f, "easetype", iTween.EaseType.easeInQuart, "islocal", true, "oncomplete", "OnCompleteZoomIn");
    		iTween.MoveTo(this.gameObject, paramPosition);
    	}

        /// <summary>
        /// ズームイン完了時
        /// </summary>
        void OnCompleteZoomIn()
    	{
    		normalDungeonPanel.CompleteZoomIn();
    	}

        /// <summary>
        /// ズームアウト
        /// </summary>
        public void ZoomOut()
    	{
            // 既に元のスケールなら実行しない
            if (this.rectTransform.localScale == this.defaultScale)
            {
                // Returning here starts no tween and sends no OnCompleteZoomOut. Unity's Vector3
                // == compares approximately, so a scale very close to the default also counts as
                // default.
                return;
            }
            iTween.Stop(this.gameObject);
            isZoomIn = false;
            Hashtable paramScale = iTween.Hash("x", this.defaultScale.x, "y", this.defaultScale.y, "time", 0.34f, "easetype", iTween.EaseType.easeOutQuart);
    		iTween.ScaleTo(this.gameObject, paramScale);
            Hashtable paramPosition = iTween.Hash("x", this.defaultLocalPosition.x, "y", this.defaultLocalPosition.y, "time", 0.34f, "easetype", iTween.EaseType.easeOutQuart, "islocal", true, "oncomplete", "OnCompleteZoomOut");
    		iTween.MoveTo(this.gameObject, paramPosition);
    	}

        /// <summary>
        /// ズームアウト完了時
        /// </summary>
        void OnCompleteZoomOut()
    	{
    		normalDungeonPanel.CompleteZoomOut();
    	}
    }

    //シリーズIDをキーに、マップの位置とサイズを格納したクラス
    public class MapInfo
    {
    	/// <summary>
    	/// x and y are the local-position target, and scale is applied to both the x and y axes.
    	/// </summary>
    	public MapInfo(int x, int y, float scale)
    	{
    		this.x = x;
    		this.y = y;
    		this.scale = scale;
    	}
    	public int x;
    	public int y;
    	public float scale;
    }
}
