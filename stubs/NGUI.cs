// Stand-in for NGUI, the UI toolkit: a label's text, the selected object and a colour tween.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public static class UICamera
{
	public static GameObject selectedObject;
}

/// <summary>
/// Fades the object's sprite colour from what it is when the tween starts to `to` over `duration`
/// seconds, then disables itself.
/// </summary>
public class TweenColor : MonoBehaviour
{
	public Color to;
	public float duration = 1f;
	Color _from;
	float _elapsed;
	SpriteRenderer _renderer;

	void Start ()
	{
		_renderer = GetComponent<SpriteRenderer> ();
		_from = _renderer.color;
	}

	void Update ()
	{
		_elapsed += Time.deltaTime;
		float k = duration > 0 ? Math.Min (1f, _elapsed / duration) : 1f;
		_renderer.color = Color.Lerp (_from, to, k);
		if (k >= 1f)
			enabled = false;
	}
}
