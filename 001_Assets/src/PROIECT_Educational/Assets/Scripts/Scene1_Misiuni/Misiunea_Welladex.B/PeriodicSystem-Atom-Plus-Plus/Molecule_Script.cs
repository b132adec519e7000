/*
 * Destroys this molecule once it leaves the x or y bounds, and on each frame its speed is under 2
 * it multiplies the velocity by 1.1, so a zero velocity stays zero.
 */
using UnityEngine;

public class Molecule_Script : MonoBehaviour
{
	public Atom[] atom;

	private Rigidbody2D body;

	private void Start ()
	{
		body = gameObject.GetComponent<Rigidbody2D> ();
	}

	private void Update ()
	{
		if (transform.position.y < -9.32f || transform.position.y > 11.42f) 
		{
			Destroy (gameObject);
		}
		if (transform.position.x < -19.66f || transform.position.x > 16f) 
		{
			Destroy (gameObject);
		}
		if (body.velocity.magnitude < 2) 
		{
			body.velocity = body.velocity * 1.1f;
		}
	}
}
