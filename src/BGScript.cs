/*
 * Scrolls a background sprite downward during the tutorial and gameplay states, and shifts it back
 * up by one sprite height so it tiles endlessly. Start caches the values that Update and Move use.
 */
using UnityEngine;
public class BGScript : MonoBehaviour {
	public float speed;
	float startPosY;
	float tileSize;
	GameObject gameController;
	
	// Use this for initialization
	void Start () {
		startPosY = this.transform.position.y;
		tileSize = this.GetComponent<SpriteRenderer> ().bounds.size.y;
		gameController = GameObject.FindGameObjectWithTag ("scripts");
	}
	
	// Update is called once per frame
	void Update () {
		GAME_STATE gameState = gameController.GetComponent<GameController> ().GetGameState ();

		// Move while gameplay goes on
		switch (gameState) {
		case GAME_STATE.LOGO:
			break;
		case GAME_STATE.MENU:
			break;
		case GAME_STATE.TUTORIAL:
			Move ();
			break;
		case GAME_STATE.GAME:
			Move ();
			break;
		case GAME_STATE.CONTINUE:
			break;
		case GAME_STATE.GAME_OVER:
			break;
		}
	}

	void Move() {
		Vector3 s = this.transform.position;
		s.y -= Time.deltaTime * speed;
		// With a start of 0 and a tile height of 10, a y of -10.2 becomes -0.2, so the offset
		// stays within one tile.
		if (s.y < (startPosY - tileSize))
			s.y += tileSize;
		this.transform.position = s;
	}
}
