using UnityEngine;
using UnityEngine.UI;

public class BlacksmithDirection : MonoBehaviour {

	[SerializeField] private Animator directAnim;

	void Start () {
	}

	public void StartAnimation(string trigger)
	{
		Animator animator = GetComponent<Animator>();
		animator.SetTrigger (trigger);

		directAnim.SetTrigger (trigger);
	}
}
