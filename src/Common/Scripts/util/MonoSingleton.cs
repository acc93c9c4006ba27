/*
 * Gives each subclass T one static instance, found among the loaded objects or created on demand,
 * and marks it to survive scene loads.
 */
using UnityEngine;

namespace util
{
    /// <summary>
    /// シーンをまたいで一つだけ存在するMonoBehaviour
    /// </summary>
    /// <typeparam name="T">シングルトンにするクラス自身</typeparam>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        /// <summary>
        /// 唯一のインスタンス
        /// シーンに存在すればそれを、無ければT型のコンポーネントを持つGameObjectを新しく作って返す
        /// 破棄されていた場合は作り直す
        /// </summary>
        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    // FindObjectOfType searches only active objects, so an inactive T already in
                    // the scene leads to a new one being created.
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    // A found instance is marked as well as a newly created one, so either kind
                    // persists across scene changes.
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
    }
}
