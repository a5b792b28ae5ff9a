using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;

/// <summary>
/// The look of an item, weapon or part lying on the ground (SkillInfo.modelFit), loaded from SkillInfo's
/// "model/manage/" prefab: the model "model/&lt;kind&gt;/&lt;name&gt;" under this object. A tap on it
/// sends the controlled unit to pick the thing up; picking it up puts the look away.
/// </summary>
public class UIMeshRightCollider : MonoBehaviour, IEventSystemHandler, IPointerClickHandler
{
    /// <summary>
    /// action is the animation the look plays, path the kind ("item" or "weapon") and model the
    /// model's name. Without that model the thing lies there without a look.
    /// </summary>
    public void BaseData(string action, string path, string model)
    {
        Object load = Resources.Load("model/" + path + "/" + model);
        if (!load)
        {
            return;
        }
        GameObject look = (GameObject)Instantiate(load);
        look.name = model;
        look.transform.parent = transform;
        look.transform.localPosition = Vector3.zero;
        Animator anim = look.GetComponent<Animator>();
        if (anim)
        {
            anim.CrossFade(action, 0f);
        }
    }

    /// <summary>
    /// The thing is this look's parent, with its SkillInfo; the unit under the player's control
    /// walks to it (AI_Part for a dropped part, else AI_Item or AI_Weapon) and takes it.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        MonoCtrl monoCtrl = Data.playerCtrl.GetMonoCtrl();
        if (Data.stopCtrl || !monoCtrl)
        {
            return;
        }
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        if (info.isAdds)
        {
            monoCtrl.PickUpPart(info.gameObject);
        }
        else if (info.skillType == SkillType.weapon)
        {
            monoCtrl.PickUpWeapon(info.gameObject);
        }
        else
        {
            monoCtrl.PickUpItem(info.gameObject);
        }
    }

    /// <summary>
    /// Sent by Skill when the item or weapon is picked up.
    /// </summary>
    void PickAction()
    {
        gameObject.SetActive(false);
    }
}
