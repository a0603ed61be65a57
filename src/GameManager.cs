/*
 * Drives one run of the game. On the first frame it shows the start popup and stops background and
 * middleground scrolling. startSpawning then starts foreground scrolling and obstacle spawning,
 * and endGame stops every scroller and, after a delay, clears the foreground and shows the
 * game-over popup. While the foreground ScrollingScript is enabled, Update turns that layer's x
 * position into the score. PauseGame and ResumeGame toggle the same scrollers and spawner, and the
 * scene layers arrive as serialized references exposed through read-only properties.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Game manager.
/// </summary>
public class GameManager : ManagerSingleton<GameManager>
{
		[SerializeField]
		private GameObject _flyLayer;

		[SerializeField]
		private GameObject _foregroundLayer;

		[SerializeField]
		private GameObject _backgroundLayer;

		[SerializeField]
		private UILabel _scoreFiller;

		[SerializeField]
		private GameObject _fogLayer;

		[SerializeField]
		private GameObject _middlegroundLayer;

		[SerializeField]
		private GameObject _scoringLayer;

		[SerializeField]
		private GameObject _flyObject;

		public bool isGameOver;
		public bool isGamePaused;

		private int _distance;

		public  GameObject ForegroundLayer
		{
				get
				{
						return _foregroundLayer;
				}
		}

		public  GameObject BackgroundLayer
		{
				get
				{
						return _backgroundLayer;
				}
		}

		public  GameObject MiddlegroundLayer
		{
				get
				{
						return _middlegroundLayer;
				}
		}

		public  GameObject ScoringLayer
		{
				get
				{
						return _scoringLayer;
				}
		}

		public  GameObject FlyLayer {
			get {
					return _flyLayer;
			}
		}

		public  UILabel ScoreFiller {
			get {
					return _scoreFiller;
			}
		}

		public  GameObject FogLayer {
			get {
					return _fogLayer;
			}
		}

		public  GameObject Fly {
				get {
					return _flyObject;
				}
		}



		/// <summary>
		/// Ensures that startGame is only called once
		/// </summary>
		static bool _startPopupShown = false;

		void Start ()
		{
			Admob.Init();
			RevMobAds.Init();
			VungleAds.Init();
			Analytics.Init();
			
			TwitterInteraction.Init();
			
			// Both AGSClient handlers are attached before Init so they are in place whenever a
			// ready or not-ready event fires; they only log.
			AGSClient.ServiceReadyEvent += serviceReadyHandler;
			AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
			AGSClient.Init(true, false, false);
		}


		void Update ()
		{
			// _startPopupShown is static and survives the scene reload done by reloadGame, so
			// startGame runs only on the first scene load of the process.
			if (!_startPopupShown) {
					_startPopupShown = true;
					startGame ();
			}

			// Score
			if (ForegroundLayer.GetComponent<ScrollingScript> ().enabled) {
					// The position is negated and integer-divided by 10: x = -253.7 casts to -253,
					// becomes 253, and 253 / 10 gives a score of 25; a positive x gives zero or a
					// negative score.
					_distance = (int)ForegroundLayer.transform.position.x;
					_distance = (_distance * -1) / 10;
					Score.score = _distance;
						
					ScoreFiller.text = _distance.ToString ();
			}
		}

		public void startSpawning ()
		{
			Admob.hideBanner();
			ScoringLayer.SetActive(true);

			ForegroundLayer.GetComponent<ScrollingScript> ().enabled = true;
			ForegroundLayer.GetComponent<SpawnObstacle> ().enabled = true;

			// Swaps every background child's sprite for the BG_blur sprite from Resources; each
			// child needs a SpriteRenderer.
			Sprite bgBlur = Resources.Load<Sprite>("BG_blur");

			for (int count = BackgroundLayer.transform.childCount, i = 0; i < count; i++)
			{
					BackgroundLayer.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = bgBlur;
			}
		}

		public void endGame (float waitTimeForAnim)
		{
			// Disabling the foreground ScrollingScript also stops Update from changing the score
			// from here on.
			ForegroundLayer.GetComponent<ScrollingScript> ().enabled = false;
			ForegroundLayer.GetComponent<SpawnObstacle> ().enabled = false;
			BackgroundLayer.GetComponent<ScrollingScript> ().enabled = false;
			MiddlegroundLayer.GetComponent<ScrollingScript> ().enabled = false;
			isGameOver = true;

			StartCoroutine (WaitForHitAnim (waitTimeForAnim));
		}

		IEnumerator WaitForHitAnim (float waitTimeForAnim)
		{
			yield return new WaitForSeconds (waitTimeForAnim);

			// Destroying objects in the Foreground layer
			int count = ForegroundLayer.transform.childCount;
			// Destroy takes effect at the end of the frame, so children keep their indices and
			// GetChild(i) stays valid across this loop.
			for (int i = 0; i < count; i++) {
					Destroy (ForegroundLayer.transform.GetChild (i).gameObject);
			}
			ScoringLayer.SetActive(false);

			count = BackgroundLayer.transform.childCount;
			for (int i = 0; i < count; i++) {
					// Each background child gets a TweenColor that fades it to grey with a
					// duration of 1.
					TweenColor tc = (TweenColor) BackgroundLayer.transform.GetChild (i).gameObject.AddComponent ("TweenColor");
					tc.to = Color.grey;
					tc.duration = 1;
			}

			GameOverPopup.ShowPopup ();
			FogLayer.SetActive (false);
		}

		public void startGame()
		{
				StartGamePopup.ShowPopup();

				// Background and middleground scrolling stay off until ResumeGame enables them;
				// startSpawning only enables the foreground.
				BackgroundLayer.GetComponent<ScrollingScript>().enabled = false;
				MiddlegroundLayer.GetComponent<ScrollingScript>().enabled = false;
		}

		public void reloadGame ()
		{
			// Score.score is static and outlives the reload, so it needs this explicit reset.
			Application.LoadLevel (0);
			Score.score = 0;
		}

		public static bool checkInternet ()
		{
				// Returns true when the internet is not reachable.
				return Application.internetReachability == NetworkReachability.NotReachable;
		}

		private void serviceNotReadyHandler(string error)
		{
			Debug.Log("HH: Service is not ready");
		}

		private void serviceReadyHandler()
		{
			Debug.Log("HH: Service is ready");
		}

	/// <summary>
	/// Stops the same scrollers and spawner as endGame but leaves isGameOver untouched; ResumeGame
	/// re-enables all four.
	/// </summary>
	public void PauseGame()
	{
		isGamePaused = true;
		ForegroundLayer.GetComponent<ScrollingScript>().enabled = false;
		ForegroundLayer.GetComponent<SpawnObstacle>().enabled = false;
		BackgroundLayer.GetComponent<ScrollingScript>().enabled = false;
		MiddlegroundLayer.GetComponent<ScrollingScript>().enabled = false;
	}

	public void ResumeGame()
	{
		isGamePaused = false;
		ForegroundLayer.GetComponent<ScrollingScript>().enabled = true;
		ForegroundLayer.GetComponent<SpawnObstacle>().enabled = true;
		BackgroundLayer.GetComponent<ScrollingScript>().enabled = true;
		MiddlegroundLayer.GetComponent<ScrollingScript>().enabled = true;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log ("HH OnApplicationPause - pauseStatus " + pauseStatus);
		// Acts only when the app is being paused and a fly object is assigned, routing the pause
		// through the fly's PlayerControl.
		if(pauseStatus && ManagerSingleton<GameManager>.Instance.Fly)
		{
			ManagerSingleton<GameManager>.Instance.Fly.GetComponent<PlayerControl>().PauseGame();
		}
	}
}
