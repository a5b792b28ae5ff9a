using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The icon that follows the pointer while an item or weapon is dragged out of its slot.
/// </summary>
[RequireComponent(typeof(Image))]
public class UIMeshSelect : MonoBehaviour
{
	/// <summary>
	/// Shows the dragged icon; null hides it.
	/// </summary>
	public void OpenSelect(Sprite icon)
	{
		Image image = GetComponent<Image>();
		image.sprite = icon;
		image.enabled = icon != null;
	}
}
