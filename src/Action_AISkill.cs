/*
 * Lets a computer-driven unit cast its own skills while it is attacking. SkillAssign copies a
 * FightSkill's chance, interval and per-skill name, level and weight into parallel arrays, then
 * adds Action_AISkillFrame, which calls StartAISkill one frame later. StartAISkill loads the
 * skills onto the unit's SkillOnGrid and arms the AI. From then on, Update rolls chance every
 * interval seconds during attacks, picks a skill by weighted roll and passes it to SpellSkillInfo,
 * which picks a target or point by spell type and has monoCtrl cast it.
 */
using UnityEngine;

public class Action_AISkill : MonoBehaviour
{
    public int          interval                    = 10;   // 攻击间隔
    /// <summary>
    /// Percentage compared against a roll of 0 to 98, so 50 passes on 50 of the 99 possible rolls.
    /// </summary>
    public int          chance                      = 50;

    public string[]     skillList;		//技能数组
    public int[]        skillLevel;		//技能等级数组
    /// <summary>
    /// Per-skill weight, aligned by index with skillList; a skill with weight 0 or less is never
    /// picked.
    /// </summary>
    public int[]        skillJPro;

    /// <summary>
    /// Stays false until StartAISkill finds a usable skill, which keeps Update idle.
    /// </summary>
    bool                aiBegin                     = false;
    float               runTime                     = 0f;

    State				state						= null;
    /// <summary>
    /// Position of AI_Spell in monoCtrl.monoOrder, used to reach that controller in monoCtrl.mono.
    /// </summary>
    int                 index                       = 0;

	// Use this for initialization
	public void StartAISkill ()
    {
        // With no skills here, or no AI_Spell entry below, the component removes itself instead of
        // running.
        if (skillList.Length <= 0)
        {
            GameObject.Destroy(this);
            return;
        }
        state = GetComponent<State>();

        index = System.Array.IndexOf(state.monoCtrl.monoOrder, "AI_Spell");
        if (index == -1)
        {
            GameObject.Destroy(this);
            return;
        }

        AddUnitSkills();
        // If every weight is 0 or less, the component is disabled rather than destroyed.
        if (isCanUseSkill())
        {
            aiBegin = true;
        }
        else
        {
            enabled = false;
        }
    }

    public void SkillAssign(UnitSpace.FightSkill fightSkill)
    {
        chance = fightSkill.chance;
        interval = fightSkill.interval;
        int length = fightSkill.assign.Length;
        skillList = new string[length];
        skillLevel = new int[length];
        skillJPro = new int[length];
        for (int i = 0; i < length; ++i)
        {
            skillList[i] = fightSkill.assign[i].skill;
            skillLevel[i] = fightSkill.assign[i].level;
            skillJPro[i] = fightSkill.assign[i].chance;
        }

        // StartAISkill runs through this helper a frame later, so it sees the arrays filled here.
        gameObject.AddComponent<Action_AISkillFrame>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!aiBegin)
        {
            return;
        }

		if(state.IsAttack)
		{
			if(Time.time > runTime)
			{
                // runTime is an absolute time, so after a pause in attacking, the first attacking
                // frame past it rolls at once.
                runTime = Time.time + interval;
                if (chance > Random.Range(0, 99))
                {
                    UseSkillSkill(skillJPro);
                }
			}
        }
	}

    void SpellSkillInfo(SkillInfo skillInfo)
    {
        // A skill already being cast, or the one AI_Spell cast last, is skipped so the same skill
        // is not repeated back to back.
        if(skillInfo.isOnSpell || ((AI_Spell)state.monoCtrl.mono[index]).LastSkill == skillInfo)
        {
            return;
        }

        if (state.IsNoSpell || state.IsNoSoul)
        {
            return;
        }

        // A failed cast condition drops this attempt until the next interval.
        if (!skillInfo.SpellSkillCondition(state, true))
        {
            return;
        }
        
        GameObject useTarget;

        switch (skillInfo.spellType)
        {
            case UnitSpace.SpellType.unit:
                // Unit-targeted types pick a random fitting unit within the skill's distance,
                // filtered by its unit and relation flags; if none is found, nothing is cast.
                useTarget = Unit.FindRandomFitUnit(gameObject, skillInfo.currParms.distance, skillInfo.unitType, skillInfo.relaType);
                if (!useTarget)
                {
                    return;
                }

                skillInfo.spellTarget = useTarget;
                state.monoCtrl.SpellEffect(skillInfo);
                break;

            case UnitSpace.SpellType.unit_range:
                useTarget = Unit.FindRandomFitUnit(gameObject, skillInfo.currParms.distance, skillInfo.unitType, skillInfo.relaType);
                if (!useTarget)
                {
                    return;
                }

                skillInfo.spellTarget = useTarget;
                state.monoCtrl.SpellEffect(skillInfo);
                break;

            case UnitSpace.SpellType.unit_line:
                useTarget = Unit.FindRandomFitUnit(gameObject, skillInfo.currParms.distance, skillInfo.unitType, skillInfo.relaType);
                if (!useTarget)
                {
                    return;
                }

                skillInfo.spellTarget = useTarget;

                state.monoCtrl.SpellEffect(skillInfo);
                break;

            case UnitSpace.SpellType.point:
                // When relation flag 0, 1 or 4 is set, the point comes from UnitRandomRangePoint
                // around the caster with 90 and the cast distance; otherwise it is the current
                // target's position, so state.target must be set.
                if (skillInfo.relaType[0] || skillInfo.relaType[1] || skillInfo.relaType[4])
                {
                    skillInfo.spellPoint = Unit.UnitRandomRangePoint(transform.position, 
                        90f, skillInfo.currParms.distance);
                }
                else
                {
                    skillInfo.spellPoint = state.target.transform.position;
                }

                state.monoCtrl.SpellEffect(skillInfo);
                break;

            case UnitSpace.SpellType.point_range:
                // Same choice as the point case, but the random spot uses the skill's range
                // instead of its distance.
                if (skillInfo.relaType[0] || skillInfo.relaType[1] || skillInfo.relaType[4])
                {
                    skillInfo.spellPoint = Unit.UnitRandomRangePoint(transform.position, 
                        90f, skillInfo.currParms.range);
                }
                else
                {
                    skillInfo.spellPoint = state.target.transform.position;
                }

				state.monoCtrl.SpellEffect(skillInfo);
                break;

            case UnitSpace.SpellType.point_line:
                if (skillInfo.relaType[0] || skillInfo.relaType[1] || skillInfo.relaType[4])
                {
                    useTarget = Unit.FindRandomFitUnit(gameObject, skillInfo.currParms.distance, skillInfo.unitType, skillInfo.relaType);
                }
                else
                {
                    useTarget = state.target;
                }
                if (!useTarget)
                {
                    return;
                }

                // Direction from caster to target on the XZ plane, ignoring height.
                Vector2 mTarget = new Vector2(useTarget.transform.position.x, useTarget.transform.position.z)
                    - new Vector2(transform.position.x, transform.position.z);
                Vector2 mRoleP = new Vector2(transform.position.x, transform.position.z);

                mTarget.Normalize();
                // Example: caster at (0,0) and target at (3,4) give direction (0.6,0.8); with
                // YardToRange(distance) equal to 10, the point lands at (6,8) whatever the
                // target's actual distance.
                mRoleP += mTarget * Data.YardToRange(skillInfo.currParms.distance);

                // Height comes from the terrain at that XZ spot, not from either unit.
                skillInfo.spellPoint = new Vector3(mRoleP.x, Data.TerrainHeight(mRoleP), mRoleP.y);

                state.monoCtrl.SpellEffect(skillInfo);
                break;

            case UnitSpace.SpellType.none:
                skillInfo.spellTarget = gameObject;
                
                // A self-cast skill with no animation takes effect at once; others go through
                // monoCtrl so the animation plays.
                if (skillInfo.animitor.Length == 0)
                {
                    skillInfo.SpellSkillEffect(gameObject);
                }
                else
                {
                    state.monoCtrl.SpellEffect(skillInfo);
                }
                break;
        }
    }

    /// <summary>
    /// True when at least one weight is above zero.
    /// </summary>
    bool isCanUseSkill()
    {
        foreach(int chance in skillJPro)
        {
            if(chance > 0)
            {
                return true;
            }
        }
        return false;
    }

    void UseSkillSkill(int[] skills)
    {
        // Indices into skillInfos are read against skillJPro, so the grid's skill order must match
        // skillList as passed to SkillSkillInfos.
        int judge = JudgeSkillIndex(state.skillOnGrid.skillInfos, skillJPro);
        if (judge == -1)
        {
            return;
        }
        SpellSkillInfo(state.skillOnGrid.skillInfos[judge]);
    }

    /// <summary>
    /// Each ready skill rolls 0 to 98 and scores its weight minus the roll; the highest positive
    /// score wins, and -1 means none did. Example: weights 60 and 30 rolling 20 and 5 score 40 and
    /// 25, so index 0 is chosen.
    /// </summary>
    int JudgeSkillIndex(SkillInfo[] skills , int[] probability)
    {
        int useSave = 0;
        int index = -1;
        for(int i = 0; i < skills.Length ; i++)
        {
            if(skills[i].skillActive && !skills[i].coolDelay.OnCoolDelay && probability[i] > 0)
            {
                int value = Random.Range(0, 99);
                // Only a strictly higher score replaces the leader, so ties keep the earlier
                // skill.
                if(probability[i] - value > useSave)
                {
                    useSave = probability[i] - value;
                    index = i;
                }
            }
        }
        return index;
    }

    //---------------------------------------------------------------------------------
    //  添加技能到单位  
    //---------------------------------------------------------------------------------
    void AddUnitSkills()
    {
        // The SkillOnGrid lives on gridScript; it is created there if missing and reused
        // otherwise.
        state.skillOnGrid = state.gridScript.GetComponent<SkillOnGrid>();
        if (!state.skillOnGrid)
        {
            state.skillOnGrid = state.gridScript.AddComponent<SkillOnGrid>();
        }
        state.skillOnGrid.SkillSkillInfos(skillList, skillLevel);
    }
}
