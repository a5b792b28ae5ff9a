/*
 * Holds player and home-session values in static fields that any script can read. Start only sets
 * LEVEL to a random value from 1 to 9 and clears LOGNIN.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour {
	
	public static int CHAR_ID;					//存储
	public static string NAME; 					//存储
	public static string NICKNAME;
	public static int LEVEL;					//存储
	public static bool LOGNIN; 
	public static float PING;
	public static int[] QUEST;
	
	public static int LINE_ONHOME;
	public static short INDEX_ONHOME;
	public static bool READY_ONHOME;
	public static float PING_ONHOME;
	
	public static GameObject CHARACTER;
	public static GameObject CAMERA;
	
	public static bool PAUSE_CTRL;
	
	void Start () {
		
		LEVEL = Random.Range(1,10);
		LOGNIN = false;
	}

}
