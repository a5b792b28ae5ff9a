/*
 * Fills a skill grid either from the parent unit's soul core or from skillType/ prefabs, attaching
 * AddSkillToGrid with each slot index. GetSpellAbilityInfo later finds a slot's skill by its
 * object name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public class SkillOnGrid : MonoBehaviour {

	public SkillInfo[] skillInfos;
	public SkillInfo[] hideSkills;

	public void SoulSkillInfos(int skillGrid,int[] skillList){
		State unitState =transform.parent.GetComponent<State>();

		skillInfos = new SkillInfo[skillGrid];
		for (int i = 0; i < skillList.Length; i++) {
			// A value of -1 selects the soul core's main skill; any other value indexes
			// soulsSkill. Every chosen skill is marked as a soul skill.
			if (skillList [i] != -1) {
                skillInfos[i] = unitState.soulCore.soulsSkill [skillList [i]];
            } else {
                skillInfos[i] = unitState.soulCore.mainSkill;
            }
			skillInfos [i].skillType=SkillType.soul;
				AddSkillToGrid awg = skillInfos [i].gameObject.AddComponent<AddSkillToGrid> ();
				awg.DataBase (this, i);
		}
	}
	public void SkillSkillInfos(string[] skillList,int[] skillLevel){
		skillInfos = new SkillInfo[skillList.Length];
		for (int i = 0; i < skillList.Length; i++) {
				GameObject prefab = (GameObject)Instantiate (Resources.Load ("skillType/"+skillList[i]));
	            prefab.SetActive(true);
                prefab.name = skillList [i];
				SkillInfo si = prefab.GetComponent<SkillInfo> ();
				si.parms = skillLevel [i];
				AddSkillToGrid awg = prefab.AddComponent<AddSkillToGrid>();
				awg.DataBase(this, i);
		}
	}

	public SkillInfo GetSpellAbilityInfo(string name){
		// Returns the first non-empty slot whose object name matches, or null if none does.
		// SkillSkillInfos names each object after its skillList entry.
		foreach(SkillInfo skill in skillInfos){
			if(skill != null && skill.name == name){
				return skill;
			}
		}
		return null;
	}
}
