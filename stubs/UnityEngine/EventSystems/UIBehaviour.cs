// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (engine not available here): the base of the UI
// components; game subclasses override Start and call base.Start().
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start()
		{
		}
	}
}
