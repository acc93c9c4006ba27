using UnityEngine;
using UnityEngine.UI;

public class DungeonSeriesSet : MonoBehaviour
{
	#region インスペクタ変数

	[Header("Inspectors")]

	[SerializeField]
	Slider slider;

	#endregion 

	#region 初期化

	// Use this for initialization
	void Start ()
	{
		
	}

	#endregion

	/// <summary>
	/// 進捗を更新
	/// </summary>
	/// <param name="percent">Percent.</param>
	public void SetInformation(float percent){
		// Slider clamps value to its min and max, so percent must use the same scale as the
		// slider's range.
		slider.value = percent;
	}


}
