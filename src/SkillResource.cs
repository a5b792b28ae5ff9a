/*
 * Loads a skill icon from Resources at skillIcon/ plus a type name. ScriptTypeName returns the
 * type name of the first component that is none of the listed skill setup components, or "unknow"
 * when every component is listed. The icon is therefore named after that remaining script.
 */
using UnityEngine;

public class SkillResource : MonoBehaviour {

    public Sprite sprite;

    public void AssignResource () {
        string skillType = ScriptTypeName();
        sprite = (Sprite)Resources.Load("skillIcon/" + skillType, typeof(Sprite));
    }

    //返回脚本类型
    string ScriptTypeName()
    {
        string type = "unknow";
        Component[] coms = GetComponents<Component>();
        foreach (Component com in coms)
        {
                if (com != GetComponent<Transform>() &&
                        com != GetComponent<SkillResource>() &&
                        com != GetComponent<SpellDeploy>() &&
                        com != GetComponent<SpellMissile>() &&
                        com != GetComponent<SpellParms>() &&
                        com != GetComponent<SpellTarget>() &&
                        com != GetComponent<SkillAddition>())
                        {
                                return com.GetType().Name;
                        }
        }
        return type;
    }
}
