using UnityEngine;

/// <summary>
/// The fly: a tap lifts it, else it falls. The first tap of a round starts it; after a pause the
/// next tap resumes it.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public float lift = 380f;
	public float gravity = 1200f;

	private float _velocity;
	private bool _roundStarted;

	void Update ()
	{
		GameManager gameManager = ManagerSingleton<GameManager>.Instance;
		bool tapped = Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began;

		if (gameManager.isGamePaused) {
			if (tapped)
				gameManager.ResumeGame ();
			return;
		}

		if (tapped) {
			if (!_roundStarted) {
				_roundStarted = true;
				gameManager.startSpawning ();
			}
			_velocity = lift;
		}

		if (_roundStarted) {
			_velocity -= gravity * Time.deltaTime;
			transform.position += new Vector3 (0, _velocity * Time.deltaTime, 0);
		}
	}

	/// <summary>
	/// Pauses a running round; before the first tap or after game over nothing changes.
	/// </summary>
	public void PauseGame ()
	{
		GameManager gameManager = ManagerSingleton<GameManager>.Instance;
		if (_roundStarted && !gameManager.isGameOver && !gameManager.isGamePaused)
			gameManager.PauseGame ();
	}
}
