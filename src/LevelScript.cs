/*
 * Publishes its transform as Data.levelScript, then registers its object with GameManage in Start.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {

	void Awake () {
		Data.levelScript = transform;
	}

	void Start () {
		GameManage getGame = Data.ScreenBase.GetComponent<GameManage> ();
		getGame.AddGamesStart (gameObject);
	}
}
