using UnityEngine;

/// <summary>
/// The look of an item or weapon lying on the ground (SkillInfo.modelFit), loaded from SkillInfo's
/// "model/manage/" prefab: the model "model/&lt;kind&gt;/&lt;name&gt;" under this object. Picking the thing
/// up puts the look away.
/// </summary>
public class UIMeshRightCollider : MonoBehaviour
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
    /// Sent by Skill when the item or weapon is picked up.
    /// </summary>
    void PickAction()
    {
        gameObject.SetActive(false);
    }
}
