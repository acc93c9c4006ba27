using System;
using System.Collections.Generic;

/// <summary>
/// ローカル通知（部隊の帰還・全滅のお知らせ）
/// 部隊ごとに登録・削除する。設定（PlayerPrefsHelper.NotificationLocal）が切の間は端末に登録しない
/// </summary>
public static class NotificationHelper
{
	/// <summary>
	/// 登録を頼まれた通知（部隊の index → 文言と日時）
	/// 設定を入に戻した時に、まだ先の通知を端末に登録し直すために持つ
	/// </summary>
	static Dictionary<int, KeyValuePair<string, DateTime>> registered = new Dictionary<int, KeyValuePair<string, DateTime>>();

	/// <summary>
	/// 通知の設定を保存する（入にした時は、登録済みでまだ先の通知を端末に登録し直す）
	/// </summary>
	/// <param name="isOn">入なら true</param>
	public static void SetLocalPush(bool isOn)
	{
		PlayerPrefsHelper.NotificationLocal = isOn ? 1 : 0;
		if (!isOn)
		{
			return;
		}

		DateTime now = GameManager.instance.GetCurrentDateTime();
		foreach (var pair in registered)
		{
			if (pair.Value.Value.CompareTo(now) > 0)
			{
				LocalNotifications.Schedule(pair.Key, pair.Value.Key, pair.Value.Value);
			}
		}
	}

	/// <summary>
	/// 部隊の通知を登録する（同じ部隊の通知は置き換える）
	/// </summary>
	/// <param name="partyIndex">部隊の index</param>
	/// <param name="message">通知の文言</param>
	/// <param name="date">通知する日時</param>
	public static void LocalPushRegister(int partyIndex, string message, DateTime date)
	{
		registered[partyIndex] = new KeyValuePair<string, DateTime>(message, date);
		if (PlayerPrefsHelper.NotificationLocal == 0)
		{
			return;
		}
		LocalNotifications.Schedule(partyIndex, message, date);
	}

	/// <summary>
	/// 部隊の通知を削除する（撤退・即時帰還）
	/// </summary>
	/// <param name="partyIndex">部隊の index</param>
	public static void LocalPushRemove(int partyIndex)
	{
		registered.Remove(partyIndex);
		LocalNotifications.Cancel(partyIndex);
	}

	/// <summary>
	/// 端末に登録した通知を全て取り消す
	/// </summary>
	/// <param name="isReset">true なら登録を頼まれた通知も忘れる（全部隊の強制帰還）。
	/// false は設定を切にした時で、入に戻せば登録し直す</param>
	public static void LocalPushClear(bool isReset)
	{
		LocalNotifications.CancelAll();
		if (isReset)
		{
			registered.Clear();
		}
	}
}
