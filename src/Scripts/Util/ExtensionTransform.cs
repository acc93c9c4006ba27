/*
 * Transform extensions that clear, spawn and list children and that change one axis of scale or
 * position. InstantiateChild<T> builds on InstantiateChild, and GetChildren returns a snapshot
 * array.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionTransform
{
	/// <summary>
	/// 子のGameObjectをすべて破棄する
	/// </summary>
	public static void DestroyChildren (this Transform me) {
		foreach (Transform child in me) {
			// Object.Destroy takes effect at the end of the frame. The children stay in the
			// hierarchy until then, so this enumeration is not disturbed.
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// プレハブを複製して子にする
	/// </summary>
	/// <param name="prefab">複製するプレハブ</param>
	/// <param name="name">複製の名前（空ならプレハブの名前）</param>
	/// <returns>複製したGameObject</returns>
	public static GameObject InstantiateChild (this Transform me, GameObject prefab, string name = null) {
		GameObject child = Object.Instantiate(prefab);
		child.name = string.IsNullOrEmpty(name) ? prefab.name : name;
		// worldPositionStays false keeps the prefab's local position, rotation and scale under the
		// new parent.
		child.transform.SetParent(me, false);
		return child;
	}

	/// <summary>
	/// プレハブを複製して子にし、そのコンポーネントを返す
	/// </summary>
	/// <param name="prefab">複製するプレハブ</param>
	/// <param name="name">複製の名前（空ならプレハブの名前）</param>
	/// <returns>複製したGameObjectのT型のコンポーネント</returns>
	public static T InstantiateChild<T> (this Transform me, GameObject prefab, string name = null) where T : Component {
		// If the clone has no T component, GetComponent gives null, but the clone still stays
		// under this parent.
		return me.InstantiateChild(prefab, name).GetComponent<T>();
	}

	/// <summary>
	/// 子のTransformの配列
	/// </summary>
	/// <param name="includeInactive">非アクティブの子も含めるか</param>
	public static Transform[] GetChildren (this Transform me, bool includeInactive) {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in me) {
			// activeSelf checks only the child's own flag, so the result does not depend on
			// whether this parent is active.
			if (includeInactive || child.gameObject.activeSelf) {
				children.Add(child);
			}
		}
		return children.ToArray();
	}

	/// <summary>
	/// localScaleのyだけを変える（-1で上下反転）
	/// </summary>
	public static void SetScaleY (this Transform me, float y) {
		Vector3 scale = me.localScale;
		me.localScale = new Vector3(scale.x, y, scale.z);
	}

	/// <summary>
	/// localPositionのyだけを変える
	/// </summary>
	public static void SetPositionY (this Transform me, float y) {
		Vector3 position = me.localPosition;
		me.localPosition = new Vector3(position.x, y, position.z);
	}
}
