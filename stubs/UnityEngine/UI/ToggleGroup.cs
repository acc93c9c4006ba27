// Stand-in for Unity's UnityEngine.UI.ToggleGroup (engine not available here): the toggles under it are one
// choice: when one comes on, the others go off, and the
// last one on stays on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		internal void EngineSwitchOffOthers(Toggle on)
		{
			foreach (Toggle other in Others(on))
			{
				if (other.isOn)
				{
					other.isOn = false;
				}
			}
		}

		internal bool EngineAnyOtherOn(Toggle toggle)
		{
			foreach (Toggle other in Others(toggle))
			{
				if (other.isOn)
				{
					return true;
				}
			}
			return false;
		}

		private System.Collections.Generic.List<Toggle> Others(Toggle toggle)
		{
			System.Collections.Generic.List<Toggle> list = new System.Collections.Generic.List<Toggle>();
			// Direct children only; Unity uses the toggles registered with this group.
			foreach (Transform child in transform)
			{
				Toggle other = child.GetComponent<Toggle>();
				if (other != null && other != toggle)
				{
					list.Add(other);
				}
			}
			return list;
		}
	}
}
