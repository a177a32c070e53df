using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets dust emission from the horse's speed twice a second.
/// </summary>
public class DustController : MonoBehaviour 
{

    /* to control the dust emission of each horse according to velocity */

    EllipsoidParticleEmitter dust;
    Rigidbody rb;
	
    // Use this for initialization
	void Start () 
    {
        rb = GetComponent<Rigidbody>();
        dust = gameObject.GetComponentInChildren<EllipsoidParticleEmitter>();
        StartCoroutine(ParticleController());

    }
	
	IEnumerator ParticleController()
    {
        // Ends once the emitter is gone; if none was found at start the coroutine stops at once.
        while (dust != null)
        {
            // At speed 30 the emitter gives between 30 and 45 particles.
            dust.minEmission = rb.velocity.magnitude;
            dust.maxEmission = rb.velocity.magnitude * 1.5f;
            yield return new WaitForSeconds(0.5f);
        }
    }


	// Update is called once per frame
	void Update () {


		
	}
}
