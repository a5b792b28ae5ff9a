using UnityEngine;

/// <summary>
/// The radar's trigger (ScreenSearchShow's showCollider) around the unit the player controls. A
/// unit that comes in view of the radar gets its mark there (State.raderMark), once.
/// </summary>
public class RaderCollider : MonoBehaviour
{
    /// <summary>
    /// The radar moved to another unit: the trigger is switched off and on, so what it overlaps at
    /// its new place is left and entered afresh. The unit it moved to has its mark too.
    /// </summary>
    public void ParentChange()
    {
        Collider area = GetComponent<Collider>();
        area.enabled = false;
        area.enabled = true;
        UnitMark(GetComponentInParent<State>());
    }

    void OnTriggerEnter(Collider other)
    {
        UnitMark(other.GetComponent<State>());
    }

    /// <summary>
    /// The mark under the unit (CustomMark's three): the mini-map mark in the colour of what the
    /// unit is to the local player, the world map's mark, and the arrow that points to the unit from
    /// the radar's edge once it is out of the radar's show range.
    /// </summary>
    void UnitMark(State state)
    {
        if (!state || state.raderMark)
        {
            return;
        }
        GameObject mark = new GameObject("mark");
        mark.transform.parent = state.transform;
        mark.transform.localPosition = Vector3.zero;
        MarkChild(Data.mark_arrow, mark).AddComponent<CustomArrow>();
        MarkChild(Data.mark_global, mark);
        MarkChild(Data.mark_miniMap, mark);
        mark.AddComponent<CustomMark>().OpenCustomMark();
        state.raderMark = mark.AddComponent<RaderMark>();
        state.raderMark.UpdateMark();
        state.raderMark.OpenUnitMark();
    }

    GameObject MarkChild(GameObject template, GameObject mark)
    {
        GameObject child = (GameObject)Instantiate(template);
        child.name = template.name;
        child.transform.parent = mark.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}
