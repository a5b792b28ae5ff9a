using UnityEngine;

/// <summary>
/// The confirm panel shown when the game UI comes up; its button (UIMeshStartOrder) closes it.
/// </summary>
public class UIMeshStart : MonoBehaviour
{
	public void MeshStartClose()
	{
		gameObject.SetActive(false);
	}
}
