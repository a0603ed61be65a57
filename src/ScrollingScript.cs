using UnityEngine;

/// <summary>
/// Moves its layer left while enabled.
/// </summary>
public class ScrollingScript : MonoBehaviour
{
	public float speed = 200f;

	void Update ()
	{
		transform.position += new Vector3 (-speed * Time.deltaTime, 0, 0);
	}
}
