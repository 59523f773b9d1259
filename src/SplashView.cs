/*
 * Stretches the splash rect very wide and to full screen height when it wakes.
 */
using UnityEngine;

public class SplashView : MonoBehaviour {

	public RectTransform rect;

	void Awake()
	{
		rect.sizeDelta = new Vector2(10000, Screen.height);
	}
}
