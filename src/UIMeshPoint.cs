using UnityEngine;

/// <summary>
/// The level point panel, opened from the left column while level points are pending; a tap
/// elsewhere on the screen closes it (UIMeshBack).
/// </summary>
public class UIMeshPoint : MonoBehaviour
{
	private bool isOpen;

	public bool IsOpen
	{
		get { return isOpen; }
	}

	public void MeshPointOpen()
	{
		MeshChildEnable(true);
	}

	public void MeshPointClose()
	{
		MeshChildEnable(false);
	}

	void MeshChildEnable(bool info)
	{
		isOpen = info;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(info);
		}
	}
}
