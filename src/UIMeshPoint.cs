using UnityEngine;

/// <summary>
/// The level point panel, opened from the left column while level points are pending: one order a
/// soul property (UIMeshPointOrder), each putting one point into it; a tap elsewhere on the screen
/// closes it (UIMeshBack).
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

	/// <summary>
	/// Spends one level point of the unit on the panel on type; the panel closes and the left
	/// column shows what is left once none remain.
	/// </summary>
	public void MeshPointAdd(UnitSpace.PropertyType type)
	{
		SoulCore soulCore = Data.meshManage.meshState.soulCore;
		if (!soulCore || soulCore.levelCount < 1)
			return;
		soulCore.levelCount--;
		soulCore.AddDataValue(type);
		if (soulCore.levelCount < 1)
		{
			MeshPointClose();
			Data.meshManage.meshLeft.OpenMeshLeft(true);
		}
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
