using UnityEngine;

// destroys gameObject when gameObject is no longer visible from camera
public class DestroyOnInvisible : MonoBehaviour {
	private float _leftBorder;
	
	/// <summary>
	/// The left border is computed once, so it assumes the camera does not move horizontally
	/// afterwards.
	/// </summary>
	void Awake() {
		float distance = (transform.position - Camera.main.transform.position).z;
		_leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
	}
	
	void Update () {
		// The object goes only after it is a full width plus 10 units past the left edge, so
		// partly visible objects are kept.
		if (gameObject.transform.position.x + 10 < _leftBorder - Dimensions.gameObjectWidth(gameObject))
		{
			Destroy(gameObject);
		}
	}
}
