/*
 * Component with empty Start and Update, so adding it gives an object no behaviour.
 */
using UnityEngine;

public class Action_AIItem : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}
}
