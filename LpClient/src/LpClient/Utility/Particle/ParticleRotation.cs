/*
 * Once at start, turns this object so its local back axis points along the parent's Rigidbody2D
 * velocity.
 */
using UnityEngine;

namespace LpClient.Utility.Particle
{
public class ParticleRotation : MonoBehaviour {
 
	// Use this for initialization
	void Start ()
	{
	    transform.rotation = Quaternion.FromToRotation(Vector3.back, transform.parent.GetComponent<Rigidbody2D>().velocity);
 	}
}
}
