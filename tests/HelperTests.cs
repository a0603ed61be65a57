/*
 * Exercises the helper classes in this process: hierarchy walks and resource loading, generic type
 * names, camera visibility, the JSON extension methods, the viewport, collider width, the popup
 * singleton and the high score. Child builds labelled objects, so a walk's result reads as the
 * label texts joined in visit order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Launch;

/// <summary>The helpers, each through its public calls.</summary>
public class HelperTests
{
	/// <summary>
	/// Each child carries a UILabel whose text is its name, so Names turns a walk into a string
	/// such as "abc".
	/// </summary>
	static GameObject Child (GameObject parent, string name)
	{
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		child.AddComponent<UILabel> ().text = name;
		return child;
	}

	[Fact]
	public void GameObjectToolsWalkHierarchiesAndLoadResources ()
	{
		var root = new GameObject ("root");
		GameObject a = Child (root, "a"), b = Child (a, "b"), c = Child (b, "c");
		// Deactivating b checks whether walks go into an inactive branch; both b and c sit under
		// it.
		b.SetActive (false);
		string Names (IEnumerable<UILabel> labels) { return string.Concat (labels.Select (l => l.text)); }

		// With the defaults the walk still includes b and c despite b being inactive, while the
		// argument sets in the next two calls return only a.
		Assert.Equal ("abc", Names (GameObjectTools.GetAllComponentsInChildren<UILabel> (root.transform)));
		Assert.Equal ("a", Names (GameObjectTools.GetAllComponentsInChildren<UILabel> (root.transform, true, true)));
		Assert.Equal ("a", Names (GameObjectTools.GetAllComponentsInChildren<UILabel> (root.transform, false)));
		// Each listed transform is walked on its own, so root yields "abc" and a yields "bc"
		// again; repeats are kept.
		Assert.Equal ("abcbc", Names (GameObjectTools.GetAllComponentsInChildren<UILabel> (new List<Transform> { root.transform, a.transform })));
		// The Sprite adds nothing, while the walk from a includes a's own label.
		Assert.Equal ("abc", Names (GameObjectTools.GetAllComponentsInChildrenOfObjects<UILabel> (new List<Object> { a, new Sprite () })));

		a.transform.localPosition = new Vector3 (1, 2, 3);
		// Only localPosition is checked here, going from (1, 2, 3) to zero.
		GameObjectTools.ChangeTransformToIndentity (a.transform);
		Assert.Equal (Vector3.zero, a.transform.localPosition);
		GameObjectTools.AddComponentOnAllChilds<Collider> (root.transform);
		// The root itself gets no collider, while c gets one even beneath inactive b.
		Assert.True (a.GetComponent<Collider> () && c.GetComponent<Collider> () && !root.GetComponent<Collider> ());

		UILabel missing = null;
		// A path with nothing registered returns null and logs the path instead of throwing.
		string log = Logged (() => missing = GameObjectTools.InstanciateFromRessource<UILabel> ("Tools/Missing"));
		Assert.Null (missing);
		Assert.Contains ("InstanciateFromRessource [ Tools/Missing] -- ressources not found", log);
		var prefab = new GameObject ("prefab");
		prefab.AddComponent<UILabel> ().text = "from prefab";
		Resources.Add ("Tools/Label", prefab);
		UILabel copy = GameObjectTools.InstanciateFromRessource<UILabel> ("Tools/Label");
		Assert.Equal ("from prefab", copy.text);
		// InstanciateFromRessource returns a component on a new copy, whereas
		// GetComponentFromRessource returns the prefab's own component.
		Assert.NotSame (prefab.GetComponent<UILabel> (), copy);
		Assert.Same (prefab.GetComponent<UILabel> (), GameObjectTools.GetComponentFromRessource<UILabel> ("Tools/Label"));

		// The "Assets/Resources/" prefix and the extension are removed; the bundle name also drops
		// the folder.
		Assert.Equal ("Ui/Popup", GameObjectTools.GetResourcesPath ("Assets/Resources/Ui/Popup.prefab"));
		Assert.Equal ("Popup", GameObjectTools.GetBundleNameFromPath ("Ui/Popup.prefab"));
	}

	[Fact]
	public void TypeNamesSpellOutNestedGenerics ()
	{
		// Generic arguments use their runtime names, joined by a comma with no space, and the
		// backtick arity suffix is dropped.
		Assert.Equal ("Dictionary<String,List<Int32>>", typeof (Dictionary<string, List<int>>).ToGenericTypeString ());
		Assert.Equal ("Int32", typeof (int).ToGenericTypeString ());
	}

	[Fact]
	public void ARendererIsVisibleWhileItsBoundsTouchTheCameraView ()
	{
		Camera camera = new GameObject ("camera").AddComponent<Camera> ();
		camera.orthographicSize = 240;
		camera.transform.localPosition = new Vector3 (0, 0, -10);
		SpriteRenderer sprite = new GameObject ("sprite").AddComponent<SpriteRenderer> ();
		// A size of 10 gives a half-extent of 5, so the sprite's left edge moves from 399 to 401;
		// since visibility flips between the two, the view's right edge lies in that range.
		sprite.size = new Vector3 (10, 10, 1);
		sprite.transform.localPosition = new Vector3 (404, 0, 0);
		Assert.True (sprite.IsVisibleFrom (camera));
		sprite.transform.localPosition = new Vector3 (406, 0, 0);
		Assert.False (sprite.IsVisibleFrom (camera));
	}

	[Fact]
	public void MiniJsonExtensionsEncodeAndDecodeWithNullForTheWrongTopLevel ()
	{
		Assert.Equal ("{\"a\":1}", new Hashtable { { "a", 1 } }.toJson ());
		Assert.Equal ("{\"k\":\"v\"}", new Dictionary<string, string> { { "k", "v" } }.toJson ());
		Assert.Equal (2, "[1, 2]".arrayListFromJson ().Count);
		Assert.Equal ("b", "{\"a\": \"b\"}".hashtableFromJson ()["a"]);
		// Each parser returns null when the top-level JSON value is the other kind.
		Assert.Null ("{\"a\": [1]}".arrayListFromJson ());
		Assert.Null ("[1]".hashtableFromJson ());
	}

	[Fact]
	public void TheViewportFitsItsCameraBetweenTwoTransforms ()
	{
		Camera source = new GameObject ("source").AddComponent<Camera> ();
		source.orthographicSize = 240;
		var view = new GameObject ("view");
		Camera camera = view.AddComponent<Camera> ();
		UIViewport viewport = view.AddComponent<UIViewport> ();
		viewport.sourceCamera = source;
		viewport.fullSize = 240;
		viewport.topLeft = new GameObject ("topLeft").transform;
		viewport.topLeft.position = new Vector3 (-200, 120, 0);
		viewport.bottomRight = new GameObject ("bottomRight").transform;
		viewport.bottomRight.position = new Vector3 (200, -120, 0);
		// One frame lets the viewport apply itself before the camera is read.
		Engine.Frame ();
		// Size 240 makes the source view 480 high, so y -120 maps to (-120+240)/480 = 0.25 and the
		// 240-high box fills half of it; the expected x values fit a view 800 wide. Half of
		// fullSize 240 gives the size of 120.
		Assert.Equal (new Rect (0.25f, 0.25f, 0.5f, 0.5f), camera.rect);
		Assert.Equal (120, camera.orthographicSize);
	}

	[Fact]
	public void WidthComesFromA3DColliderOnly ()
	{
		var box = new GameObject ("box");
		box.AddComponent<Collider> ().size = new Vector3 (30, 5, 1);
		var flat = new GameObject ("flat");
		flat.AddComponent<Collider2D> ().size = new Vector3 (30, 5, 1);
		Assert.Equal (30, Dimensions.gameObjectWidth (box));
		// A 2D collider of the same size is ignored, so the width is 0.
		Assert.Equal (0, Dimensions.gameObjectWidth (flat));
	}

	[Fact]
	public void TheFirstAccessMakesTheSingletonAndASecondInTheSceneStandsDown ()
	{
		// This holds only if no earlier in-process test left a manager behind, which is why the
		// dialog test in MenuTests destroys its own.
		Assert.False (PopupManager.IsValid ());
		PopupManager first = PopupManager.Instance;
		Assert.Equal ("PopupManagerSingleton", first.name);
		Assert.Same (first, PopupManager.Instance);
		PopupManager second = null;
		// The second component stays on its object but reports that it is not the singleton, and
		// Instance still returns the first.
		string log = Logged (() => second = new GameObject ("second").AddComponent<PopupManager> ());
		Assert.Contains ("you have two singleton of this type", log);
		Assert.False (second.IsTheSingleton);
		Assert.Same (first, PopupManager.Instance);
	}

	[Fact]
	public void OnlyAScoreAboveTheBestIsANewBestAndIsKept ()
	{
		// Prefs go to the file the module initializer set, which the in-process tests of this run
		// share.
		PlayerPrefs.SetInt ("HighScore", 50);
		Score.score = 50;
		// A score equal to the best is not a new best; 51 beats 50.
		Assert.False (HighScore.isNewHighScore ());
		Score.score = 51;
		Assert.True (HighScore.isNewHighScore ());
		HighScore.setHighScore ();
		Score.score = 10;
		// Saving the lower score of 10 keeps 51, so a worse score does not lower the stored best.
		HighScore.setHighScore ();
		Assert.Equal (51, HighScore.getHighScore ());
	}
}
