using UnityEngine;

public class CircleParticle : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The system is stopped at once and only starts playing after 6 seconds.
		this.GetComponent<ParticleSystem>().Stop();
        StartCoroutine(this.CircleEffect());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    // coroutine
    private System.Collections.IEnumerator CircleEffect()
    {
        yield return new WaitForSeconds(6f);
        this.GetComponent<ParticleSystem>().Play();
    }

}
