/*
 * Returns a game object's x-axis width from its collider bounds, or 0 when it has no collider.
 */
using UnityEngine;

public class Dimensions : MonoBehaviour {
	
	public static float gameObjectWidth(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();

		if (collider && collider.collider)
		{
			return collider.collider.bounds.size.x;
		}
		
		return 0;
	}


}
