/*
 * A component whose single public Change method has an empty body.
 */
using UnityEngine;

public class BuffInfoChange : MonoBehaviour 
{
	public void Change ()
	{
	}
}
