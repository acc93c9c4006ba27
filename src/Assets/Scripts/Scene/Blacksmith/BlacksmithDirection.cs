/*
 * Fires the same trigger on this object's Animator and on directAnim so that both play together.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlacksmithDirection : MonoBehaviour {

	[SerializeField] private Animator directAnim;

	void Start () {
	}

	public void StartAnimation(string trigger)
	{
		GetComponent<Animator>().SetTrigger (trigger);

		directAnim.SetTrigger (trigger);
	}
}
