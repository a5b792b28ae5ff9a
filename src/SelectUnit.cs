/*
 * Tints the child particle systems by relation: yellow for self, green for friend, gray for
 * neutral and red for any other value; Select also scales each child's start size.
 */
using UnityEngine;

public class SelectUnit : MonoBehaviour
{
    //选择颜色
    public void SelectColor(UnitSpace.RelaType relatype)
    {
        Color selectColor;

        switch (relatype)
        {
            case UnitSpace.RelaType.self:
                selectColor = Color.yellow;
                break;
            case UnitSpace.RelaType.friend:
                selectColor = Color.green;
                break;
            case UnitSpace.RelaType.neutral:
                selectColor = Color.gray;
                break;
            default:
                selectColor = Color.red;
                break;
        }

        // Only direct children of this transform are visited, not deeper descendants.
        foreach (Transform trans in transform)
        {
            trans.particleSystem.startColor = selectColor;
        }
    }
    //选中大小
    public void Select(UnitSpace.RelaType relatype, float size)
    {
        Color selectColor;

        switch (relatype)
        {
            case UnitSpace.RelaType.self:
                selectColor = Color.yellow;
                break;
            case UnitSpace.RelaType.friend:
                selectColor = Color.green;
                break;
            case UnitSpace.RelaType.neutral:
                selectColor = Color.gray;
                break;
            default:
                selectColor = Color.red;
                break;
        }

        foreach (Transform trans in transform)
        {
            trans.particleSystem.startColor = selectColor;
            // The size multiplies the current start size, so repeated calls compound: two calls
            // with 2 give four times the first size.
            trans.particleSystem.startSize *= size;
        }
    }
}
