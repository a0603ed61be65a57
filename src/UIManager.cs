using UnityEngine;

/// <summary>
/// Effects shown over the game.
/// </summary>
public class UIManager : ManagerSingleton<UIManager>
{
	private const string kSpiritResourcePath = "Spirit";

	/// <summary>
	/// The fly's spirit shows at the given position and is gone after t seconds.
	/// </summary>
	public void showSpiritAnimation (Vector3 position, float t)
	{
		Transform spirit = GameObjectTools.InstanciateFromRessource<Transform> (kSpiritResourcePath);
		spirit.position = position;
		Destroy (spirit.gameObject, t);
	}
}
