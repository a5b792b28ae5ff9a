using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One row of the level point panel: a click puts a point into the soul property that the row is
/// named after.
/// </summary>
public class UIMeshPointOrder : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Data.meshManage.meshPoint.MeshPointAdd((UnitSpace.PropertyType)System.Enum.Parse(typeof(UnitSpace.PropertyType), name));
	}
}
