/*
 * Holds the attached particle system stopped for nine seconds after Start, then plays it.
 */
using UnityEngine;
using System.Collections;

public class ParticleCtrl : MonoBehaviour
{
    void Start()
    {
        GetComponent<ParticleSystem>().Stop();
        StartCoroutine(Effect());
    }
    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator Effect()
    {
        yield return new WaitForSeconds(9.0f);
        GetComponent<ParticleSystem>().Play();
    }
}
