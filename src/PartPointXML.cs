/*
 * Start and Update have empty bodies, so this component does nothing.
 */
using UnityEngine;
using UnitSpace;

public class PartPointXML : MonoBehaviour 
{
	void Start(){
	}
	void Update () {
	}
}
