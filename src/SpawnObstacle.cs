using UnityEngine;

/// <summary>
/// While enabled, spawns an obstacle into its layer at the right edge of the view every interval,
/// low and high in turn.
/// </summary>
public class SpawnObstacle : MonoBehaviour
{
	private const string kObstacleResourcePath = "Obstacle";

	public float interval = 2f;
	public float height = 170f;

	private float _timer;
	private bool _high;

	void Update ()
	{
		_timer -= Time.deltaTime;
		if (_timer > 0)
			return;
		_timer = interval;

		Obstacle obstacle = GameObjectTools.InstanciateFromRessource<Obstacle> (kObstacleResourcePath);
		obstacle.transform.parent = transform;
		float rightEdge = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, 0)).x;
		obstacle.transform.position = new Vector3 (rightEdge, _high ? height : -height, 0);
		_high = !_high;
	}
}
