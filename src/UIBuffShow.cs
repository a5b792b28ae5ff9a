using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A buff's icon on the target panel: its fill is the share of the buff's time still left.
/// </summary>
[RequireComponent(typeof(Image))]
public class UIBuffShow : MonoBehaviour
{
    /// <summary>
    /// rate goes from 1 when the buff starts to 0 when it ends.
    /// </summary>
    public void BuffShowUpdate(float rate)
    {
        GetComponent<Image>().fillAmount = rate;
    }
}
