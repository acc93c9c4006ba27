/*
 * Six consecutive yields of the shared WAIT_FOR_SECOND_1 instruction after Start, then fires the
 * "Circle" trigger on this object's Animator.
 */
using UnityEngine;

public class CircleCtrl : MonoBehaviour {
	public Animator anim;

	// Use this for initialization
	void Start () {
		// Overwrites any Inspector assignment with this object's own Animator.
		this.anim = GetComponent<Animator>();

        StartCoroutine(this.CircleAnim());
	}

    private System.Collections.IEnumerator CircleAnim()
    {
        yield return def.Time.WAIT_FOR_SECOND_1;
        yield return def.Time.WAIT_FOR_SECOND_1;
        yield return def.Time.WAIT_FOR_SECOND_1;
        yield return def.Time.WAIT_FOR_SECOND_1;
        yield return def.Time.WAIT_FOR_SECOND_1;
        yield return def.Time.WAIT_FOR_SECOND_1;
        this.anim.SetTrigger("Circle");
    }

}
