/*
 * Marks an object with a drop kind, then removes itself in Start.
 */
using UnityEngine;

public class ObjectMark : MonoBehaviour
{
	public enum DorpMark
	{
		unit,
		item,
		part,
		weapon
	}

	public DorpMark dorpMark;

	private void Start()
	{
		Object.Destroy(this);
	}
}
