/*
 * Ends a run on contact. Any 2D trigger entering this obstacle is destroyed, foreground and
 * background scrolling and spawning are found by object name and turned off, the score is reset
 * and level 0 is reloaded. A touch that begins while the static _restartGame flag is set hides the
 * restart menu and reloads.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	
	void Start () {
		restartMenu = GameObject.Find ("restartMenu");
	}
	
	static bool _restartGame = false;
	GameObject restartMenu;

	void Update () {
		if (_restartGame) {
			restartMenu = GameObject.Find ("restartMenu");
			restartMenu.SetActive(true);
				
		}
		
		if (Input.touchCount > 0 && _restartGame) {
			Touch touch1 = Input.GetTouch(0);
			
			if (touch1.phase == TouchPhase.Began) {
				_restartGame = false;
				restartMenu.SetActive(false);
				
				Application.LoadLevel(0);
			}
		}
	}

 	void OnTriggerEnter2D (Collider2D otherCollider)
	{
		Destroy (otherCollider.gameObject);

		GameObject foreground = GameObject.Find ("Foreground");
		foreground.GetComponent<ScrollingScript> ().enabled = false;
		foreground.GetComponent<SpawnObstacle> ().enabled = false;
		GameObject background = GameObject.Find ("Background");
		background.GetComponent<ScrollingScript> ().enabled = false;

		GameOverPopup.isGameOver = true;

		_restartGame = false;
		Score.score = 0;

		Application.LoadLevel (0);
	}
}
