/*
 * Ends the game when any collider enters this 2D trigger, first destroying it and playing effects.
 */
using UnityEngine;

public class BottomHit : MonoBehaviour
{
	private Vector3 _flyPosition = new Vector3();

	private AudioSource _bottomHitSFX;

	void Start()
	{
		_bottomHitSFX = gameObject.GetComponent<AudioSource>();
	}

	void OnTriggerEnter2D(Collider2D otherCollider)
	{
		RevMobAds.showRevMobInterstitial();
		_bottomHitSFX.Play();
		Destroy(otherCollider.gameObject);
		// Destroy is deferred to frame end, so the transform is still readable here.
		ManagerSingleton<UIManager>.Instance.showSpiritAnimation(otherCollider.transform.position,1f);
		ManagerSingleton<GameManager>.Instance.endGame(3f);
	}    
}
