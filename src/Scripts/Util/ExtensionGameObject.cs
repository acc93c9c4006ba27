/*
 * Extension that does nothing when the object is null or already destroyed.
 */
using UnityEngine;

public static class ExtensionGameObject
{
	/// <summary>
	/// GameObjectを破棄する（既に破棄されていれば何もしない）
	/// </summary>
	public static void Destroy (this GameObject me) {
		if (me == null) {
			return;
		}
		Object.Destroy(me);
	}
}
