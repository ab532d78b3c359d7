/*
 * Sets the orthographic size so the alwaysVisible sprite fits on screen, and reports the pixel
 * size of a screen area that matches the sprite's aspect ratio.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public GameObject alwaysVisible;
	
	float constW;
	float constH;
	float scrRatio;
	float fixedRatio;
	 
	void Start () {
		constW = alwaysVisible.GetComponent<SpriteRenderer> ().bounds.size.x;
		constH = alwaysVisible.GetComponent<SpriteRenderer> ().bounds.size.y;

		scrRatio = (float)Screen.width / Screen.height;
		fixedRatio = constW / constH;

		// Wider screens fit the sprite's height; otherwise its width fits, e.g. width 10 at screen
		// ratio 0.5 gives size (10/2)/0.5 = 10.
		if (scrRatio > fixedRatio)
			GetComponent<Camera>().orthographicSize = constH / 2;
		else
			GetComponent<Camera> ().orthographicSize = (constW / 2) / scrRatio;
	}

	public int GetScreenW() {
		if (scrRatio > fixedRatio)
			return Mathf.RoundToInt (Screen.height * fixedRatio);
		else
			return Screen.width;
	}

	public int GetScreenH() {
		if (scrRatio > fixedRatio)
			return Screen.height;
		else
			return Mathf.RoundToInt (Screen.width / fixedRatio);
	}
}
