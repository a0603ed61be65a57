// The start: does the engine's part and no more. It registers the prefabs and the sprite as plain
// placeholder objects, builds level 0, runs frames and turns typed lines into input, printing what
// the screen shows after each one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		RegisterResources ();
		// Engine.LoadLevel calls this delegate to build the level, so it must be set before the
		// first load; a null loader would throw there.
		Engine.levelLoader = BuildLevel;
		Engine.LoadLevel (0);
		Run (2);
		Show ();
		string line;
		// The loop ends at the end of input, or once Application.Quit has set Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			// The limit of 2 keeps the rest of the line whole as the argument. An empty line gives
			// one empty word, which falls to the default case.
			string[] words = line.Trim ().Split (' ', 2);
			string argument = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
			case "tap":
				// Engine.Frame clears touches and keysUp at the end of every frame, so an injected
				// input is seen only in the one frame run after the switch.
				Engine.touches.Add (new Touch { phase = TouchPhase.Began });
				break;
			case "key":
				// KeyCode holds only Escape and KeypadEnter. Any other name, or a missing
				// argument, makes Enum.Parse throw and ends the program.
				Engine.keysUp.Add (Enum.Parse<KeyCode> (argument));
				break;
			case "click":
				// The argument is a method name, sent with no arguments to the topmost open popup.
				// Nothing happens when no popup is open or it has no such parameterless method.
				UIWindow popup = OpenPopup ();
				if (popup)
					Engine.Send (popup, argument);
				break;
			case "wait":
				// Seconds become frames at 60 per second, minus the frame that always runs after
				// the switch. For example, wait 2 gives 120 - 1 = 119, plus 1, so 120 frames. Wait
				// 0 gives -1, so only that one frame runs.
				Run ((int)Math.Round (float.Parse (argument) / Engine.step) - 1);
				break;
			case "offline":
			case "online":
				Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "pause":
			case "resume":
				// Engine.objects holds inactive scene objects too, so hidden and disabled
				// behaviours also get the message. The list is copied first because a handler may
				// add or remove objects.
				foreach (MonoBehaviour b in Engine.objects.ToList ().SelectMany (g => g.GetComponents<MonoBehaviour> ()))
					Engine.Send (b, "OnApplicationPause", words[0] == "pause");
				break;
			default:
				Console.WriteLine ("commands: tap, key Escape|KeypadEnter, click HANDLER, wait SECONDS, offline, online, pause, resume");
				// continue skips the frame and the screen line, so an unknown command changes
				// nothing.
				continue;
			}
			Run (1);
			Show ();
		}
	}

	static void Run (int frames)
	{
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame ();
	}

	static UIWindow OpenPopup ()
	{
		// Objects are appended as they are created, so among active windows that are opened or
		// opening, the most recently created wins. activeSelf ignores the parents' state.
		return Engine.objects.SelectMany (g => g.GetComponents<UIWindow> ()).LastOrDefault (w => w.gameObject.activeSelf && w.IsOpenedOrOpening);
	}

	/// <summary>One line: the open popup with its visible labels, the score label, the fly, the obstacles and the background.</summary>
	static void Show ()
	{
		if (Engine.quit)
			return;
		UIWindow popup = OpenPopup ();
		string labels = popup ? string.Join (" ", GameObjectTools.GetAllComponentsInChildren<UILabel> (popup.transform)
			.Where (l => l.gameObject.activeInHierarchy).Select (l => "\"" + l.text + "\"")) : "";
		GameManager manager = ManagerSingleton<GameManager>.Instance;
		// A null or destroyed fly tests false and prints gone. Find searches only active scene
		// objects, so it sees a spawned Spirit copy but never the prefab, which Resources.Add took
		// out of the scene.
		GameObject fly = manager.Fly, spirit = GameObject.Find ("Spirit");
		SpriteRenderer background = manager.BackgroundLayer.transform.GetChild (0).GetComponent<SpriteRenderer> ();
		Console.WriteLine ("screen: popup " + (popup ? popup.GetType ().Name + " " + labels : "none")
			+ " | score " + (manager.ScoringLayer.activeSelf ? manager.ScoreFiller.text : "hidden")
			+ " | fly " + (!fly ? "gone" : fly.activeInHierarchy ? "at " + fly.transform.position : "hidden")
			+ (spirit ? " | spirit at " + spirit.transform.position : "")
			+ " | obstacles " + manager.ForegroundLayer.transform.childCount
			+ " | background " + background.sprite.name + " " + background.color);
	}

	/// <summary>
	/// Labels and buttons are child objects, and the private fields pointing at them are filled
	/// before registration. Instantiate remaps such references, so each copy points at its own
	/// children.
	/// </summary>
	public static void RegisterResources ()
	{
		Resources.Add ("BG_blur", new Sprite { name = "BG_blur" });

		GameObject menu = Prefab ("UIWindow/StartGamePopup", "StartGamePopup");
		Set (menu.AddComponent<StartGamePopup> (), "_playButton", Label (menu, "PlayButton", "Play"));

		GameObject gameOver = Prefab ("UIWindow/GameOverPopUp", "GameOverPopUp");
		GameOverPopup gameOverPopup = gameOver.AddComponent<GameOverPopup> ();
		Set (gameOverPopup, "_scoreFiller", Label (gameOver, "Score", "0").GetComponent<UILabel> ());
		Set (gameOverPopup, "_highScoreFiller", Label (gameOver, "Best", "0").GetComponent<UILabel> ());
		GameObject newBest = Label (gameOver, "NewBest", "New best!");
		// Clone copies the active flag, so every game-over copy starts with NewBest hidden.
		newBest.SetActive (false);
		Set (gameOverPopup, "_highScoreAnim", newBest);
		Set (gameOverPopup, "_playButton", Label (gameOver, "PlayButton", "Play"));

		GameObject info = Prefab ("UIWindow/PopupInfo", "PopupInfo");
		info.AddComponent<PopupInfo> ();
		Label (info, "Text", "Tap to keep the fly in the air.");

		GameObject dialog = Prefab ("UIWindow/PopupDialog", "PopupDialog");
		PopupMenu popupMenu = dialog.AddComponent<PopupMenu> ();
		Set (popupMenu, "_contentLabel", Label (dialog, "Content", "").GetComponent<UILabel> ());
		GameObject twoButtons = Child (dialog, "TwoButtons"), oneButton = Child (dialog, "OneButton");
		Label (twoButtons, "ButtonYes", "Yes");
		Label (twoButtons, "ButtonNo", "No");
		Label (oneButton, "ButtonOk", "OK");
		Set (popupMenu, "_twoButtonParent", twoButtons);
		Set (popupMenu, "_oneButtonParent", oneButton);

		GameObject obstacle = Prefab ("Obstacle", "Obstacle");
		obstacle.AddComponent<Obstacle> ();
		obstacle.AddComponent<DestroyOnInvisible> ();
		Collider2D trigger = obstacle.AddComponent<Collider2D> ();
		trigger.isTrigger = true;
		// The fly's 60 by 60 collider is not a trigger, so Engine sends OnTriggerEnter2D to both
		// objects when the boxes first overlap.
		trigger.size = new Vector3 (60, 140, 1);

		Prefab ("Spirit", "Spirit");
		// Order matters: Resources.Add marks each template as an asset before SetActive(true), so
		// the Wake inside SetActive returns without sending Awake to the template.
		foreach (var prefab in prefabs) {
			Resources.Add (prefab.Key, prefab.Value);
			prefab.Value.SetActive (true);
		}
	}

	/// <summary>Level 0: camera, layers, the fly, the bottom trigger and the GameManager that joins them.</summary>
	static void BuildLevel (int index)
	{
		Camera camera = new GameObject ("Main Camera").AddComponent<Camera> ();
		// With the 800 by 480 screen, half-height 240 gives half-width 240 * 800 / 480 = 400. The
		// view spans x from -400 to 400 and y from -240 to 240, so SpawnObstacle's right edge is x
		// = 400.
		camera.orthographicSize = 240;
		camera.transform.localPosition = new Vector3 (0, 0, -10);

		GameObject background = Layer ("Background", 20), middleground = Layer ("Middleground", 60), foreground = Layer ("Foreground", 200);
		foreground.AddComponent<SpawnObstacle> ().enabled = false;
		for (int i = 0; i < 2; i++)
			Child (background, "Swamp" + i).AddComponent<SpriteRenderer> ().sprite = new Sprite { name = "BG" };
		GameObject fog = new GameObject ("Fog");
		GameObject scoring = new GameObject ("Scoring");
		UILabel score = Label (scoring, "Score", "0").GetComponent<UILabel> ();
		scoring.SetActive (false);

		GameObject flyLayer = new GameObject ("FlyLayer");
		GameObject fly = Child (flyLayer, "Fly");
		fly.transform.localPosition = new Vector3 (-200, 0, 0);
		fly.AddComponent<Collider2D> ().size = new Vector3 (60, 60, 1);
		fly.AddComponent<PlayerControl> ();

		GameObject bottom = new GameObject ("Bottom");
		// The 1000 by 60 box spans y from -300 to -240, just under the view. The fly's 60-high box
		// first overlaps it when the fly's centre drops below -210.
		bottom.transform.localPosition = new Vector3 (0, -270, 0);
		Collider2D bottomTrigger = bottom.AddComponent<Collider2D> ();
		bottomTrigger.isTrigger = true;
		bottomTrigger.size = new Vector3 (1000, 60, 1);
		bottom.AddComponent<AudioSource> ();
		bottom.AddComponent<BottomHit> ();

		// AddComponent sends Awake at once, before the Set calls below fill the fields, so only
		// Start and later messages of GameManager see these references.
		GameManager manager = new GameObject ("GameManager").AddComponent<GameManager> ();
		Set (manager, "_flyLayer", flyLayer);
		Set (manager, "_foregroundLayer", foreground);
		Set (manager, "_backgroundLayer", background);
		Set (manager, "_scoreFiller", score);
		Set (manager, "_fogLayer", fog);
		Set (manager, "_middlegroundLayer", middleground);
		Set (manager, "_scoringLayer", scoring);
		Set (manager, "_flyObject", fly);
	}

	static GameObject Layer (string name, float speed)
	{
		GameObject layer = new GameObject (name);
		ScrollingScript scrolling = layer.AddComponent<ScrollingScript> ();
		scrolling.speed = speed;
		// A disabled behaviour gets neither Start nor Update from Engine.Frame until it is
		// enabled.
		scrolling.enabled = false;
		return layer;
	}

	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

	/// <summary>A prefab is built inactive, so none of its messages run, then registered whole.</summary>
	static GameObject Prefab (string path, string name)
	{
		GameObject prefab = new GameObject (name);
		prefab.SetActive (false);
		// The key is the resource path the game loads by, as SpawnObstacle and UIManager use
		// Obstacle and Spirit.
		prefabs[path] = prefab;
		return prefab;
	}

	static GameObject Child (GameObject parent, string name)
	{
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject Label (GameObject parent, string name, string text)
	{
		GameObject label = Child (parent, name);
		label.AddComponent<UILabel> ().text = text;
		return label;
	}

	static void Set (Component component, string field, object value)
	{
		// A misspelt field name makes GetField return null and SetValue throw. Private fields
		// declared in a base class are not found through the derived type.
		component.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (component, value);
	}
}
