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

    /// <summary>
    /// The icon shows info's buff (or debuff) from now on, full until its time counts it down.
    /// </summary>
    public void BuffShowOpen(BuffInfo info)
    {
        info.buffShow = this;
        Image image = GetComponent<Image>();
        image.sprite = info.isDeBuff ? Data.debuff : Data.buff;
        image.fillAmount = 1;
        gameObject.SetActive(true);
    }
}
