/*
 * Shows or hides a status tab by toggling its GameObject.
 */
using UnityEngine;

/// <summary>
/// ステータス
/// </summary>
public class StatusSkillTab : MonoBehaviour
{
		void Start()
		{
				
		}

		public void Open()
		{
				gameObject.SetActive(true);
		}

		public void Close()
		{
				gameObject.SetActive(false);
		}
		
}
