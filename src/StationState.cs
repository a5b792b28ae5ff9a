/*
 * Holds a capture point's settings and its occupation, and saves who occupies it in
 * Data.screenInfo under keys built from the station's prefabId. Start registers those keys, builds
 * the optional hold skill under the stateGroup, registers the station with Data.holdManage and
 * Data.holdHit, and makes sure its TriggerCtrl object has UnitOccupied and StationClicked.
 * StationLaunch then restores or assigns the occupier, calls UnitBuff.UnrivaledDone while living
 * defenders remain, and fires the trigger objects. UnitOccupy and UnitGiveUp grant and withdraw
 * the hold skill and keep the saved keys in step.
 */
using UnityEngine;

public class StationState : MonoBehaviour
{
    public UnitSpace.HoldType holdType;
    public bool isHoldTransmit;
    public bool isHoldSkill;
    public string holdSkillName;
    public int holdSkillParms;
    public bool isDefender;
    public GameObject[] defenders = new GameObject[0];
    public bool isTrigger;
    public GameObject[] triggers = new GameObject[0];
    public bool isRectSkill;
    public int buffIndex;
    public int holdLevel;

    /// <summary>
    /// Living defenders counted in StationDefender; each death lowers it, and reaching 0 calls
    /// UnrivaledCancel.
    /// </summary>
    private int defCount;    

    public GameObject occupyer;
    public bool isOccupyed;
    private SkillInfo skillInfo;

    /// <summary>
    /// With prefabId 7 the keys are "hold7" and "occupy7".
    /// </summary>
    private string key;
    private string holdKey;
    private string occupyKey;

    void Start()
    {
        State state = GetComponent<State>();
        key = state.prefabId.ToString();
        holdKey = "hold" + key;
        occupyKey = "occupy" + key;

        Data.screenInfo.AddScreenKey(holdKey);
        Data.screenInfo.AddScreenKey(occupyKey);

        StationHoldSkill();
        StationHoldData();
    }

    private void StationHoldSkill()
    {
        if (!isHoldSkill)
        {
            return;
        }
        State state = GetComponent<State>();
        GameObject skill = (GameObject)Instantiate(Resources.Load("holdSkill/" + holdSkillName));
        skill.name = holdSkillName;
        skill.transform.parent = state.stateGroup.transform;
        skill.transform.localPosition = Vector3.zero;
        skill.transform.localRotation = Quaternion.identity;
        skillInfo = skill.GetComponent<SkillInfo>();
        skillInfo.parms = holdSkillParms;
    }

    private void StationHoldData()
    {
        Data.holdManage.StationsAdd(gameObject);
        if (isRectSkill && (Data.holdHit))
        {
            Data.holdHit.Station(gameObject);
        }
        State state = GetComponent<State>();
        if (!state.triggerCtrl.GetComponent<UnitOccupied>())
        {
            state.triggerCtrl.gameObject.AddComponent<UnitOccupied>();
        }
        if (!state.triggerCtrl.GetComponent<StationClicked>())
        {
            state.triggerCtrl.gameObject.AddComponent<StationClicked>();
        }
    }

    public string StationName()
    {
        State state = GetComponent<State>();
        return state.unitName;
    }

    /// <summary>
    /// Any current occupier is released first; for rect-skill stations holdLevel moves from the old
    /// player to the new one at buffIndex, e.g. -2 for the old player and +2 for the new one, and
    /// then the triggers fire.
    /// </summary>
    public void StationOccupied(int curPlayer, int oldPlayer)
    {
        if (isOccupyed)
        {
            UnitGiveUp();
        }
        if (!isRectSkill)
        {
            return;
        }
        Data.holdHit.ResetBuffIndex(oldPlayer, buffIndex, -holdLevel);
        Data.holdHit.ResetBuffIndex(curPlayer, buffIndex, holdLevel);

        StationTrigger();
    }

    /// <summary>
    /// The occupier is restored before defenders are counted, and the triggers fire last.
    /// </summary>
    public void StationLaunch()
    {
        StationSaveData();
        StationDefender();
        StationTrigger();
    }

    public void StationTrigger()
    {
        if ((!isTrigger) || (triggers.Length == 0))
        {
            return;
        }
        State state = GetComponent<State>();
        foreach (GameObject one in triggers)
        {
            // SendMessage calls StationTrigger on the components of each trigger object, passing
            // this station's State.
            one.SendMessage("StationTrigger", state);
        }
    }

    public void DefenderDeath()
    {
        // With 3 defenders, the third death brings the count to 0 and cancels UnrivaledDone.
        defCount--;
        if (defCount <= 0)
        {
            UnitBuff.UnrivaledCancel(gameObject);
        }
    }

    public string OccupyerDescribe()
    {
        if (!isHoldSkill)
        {
            return string.Empty;
        }
        return skillInfo.SkillDescribe();
    }

    public string StationDescribe()
    {
        State state = GetComponent<State>();
        return Data.holdHit.HoldBuffDescribe(state.playerId, buffIndex);
    }

    private void StationDefender()
    {
        State state;
        foreach (GameObject temp in defenders)
        {
            if (!temp)
            {
                continue;
            }
            state = temp.GetComponent<State>();
            if (state.IsDead)
            {
                continue;
            }
            defCount++;
            StationDefender sd = state.triggerCtrl.gameObject.AddComponent<StationDefender>();
            sd.station = gameObject;
        }

        // With no living defenders, UnrivaledDone is never called.
        if (defCount == 0)
        {
            return;
        }
        state = GetComponent<State>();
        UnitBuff.UnrivaledDone(gameObject);
    }

    private void StationSaveData()
    {
        int occupyFirst = Data.screenInfo.GetInt(occupyKey);
        // An occupy value of 1 means an occupier was saved.
        if (occupyFirst == 1)
        {
            int unitId = Data.screenInfo.GetInt(holdKey);
            // The hold key keeps a placed unit's index; a hero (a prefabId below 0) or an extra unit
            // is none of the placed units, and is cleared as one that no longer exists.
            if (unitId >= 0 && unitId < Data.screenInfo.units.Length && Data.screenInfo.units[unitId])
            {
                UnitOccupy(Data.screenInfo.units[unitId]);
            }
            else
            {
                Data.screenInfo.SetInt(holdKey, 0);
                Data.screenInfo.SetInt(occupyKey, 0);
            }
        }
        else if (defenders.Length > 0 && defenders[0])
        {
            UnitOccupy(defenders[0]);
        }
    }

    /// <summary>
    /// The previous occupier is not released here; StationOccupied does that first. The unit's
    /// TriggerCtrl object gets StationOccupy once, so the unit's death frees the station.
    /// </summary>
    public void UnitOccupy(GameObject unit)
    {
        occupyer = unit;
        isOccupyed = true;
        AddOccupyerEffect();

        Data.screenInfo.SetInt(holdKey, unit.GetComponent<State>().prefabId);
        Data.screenInfo.SetInt(occupyKey, 1);
        State state = unit.GetComponent<State>();
        StationOccupy so = state.triggerCtrl.gameObject.GetComponent<StationOccupy>();
        if (!so)
        {
            so = state.triggerCtrl.gameObject.AddComponent<StationOccupy>();
        }
    }

    /// <summary>
    /// The skill is removed before occupyer is cleared, because RemoveOccupyerEffect needs the
    /// occupier; both saved keys go back to 0.
    /// </summary>
    public void UnitGiveUp()
    {
        RemoveOccupyerEffect();
        occupyer = null;
        isOccupyed = false;

        Data.screenInfo.SetInt(holdKey, 0);
        Data.screenInfo.SetInt(occupyKey, 0);
    }

    private void AddOccupyerEffect()
    {
        if (!isHoldSkill)
        {
            return;
        }
        Skill.SKILL_ADD(occupyer, skillInfo);
    }

    private void RemoveOccupyerEffect()
    {
        // Nothing is removed when there is no hold skill or when the occupier is already
        // destroyed.
        if ((!isHoldSkill) || !occupyer)
        {
            return;
        }
        Skill.SKILL_REMOVE(occupyer, skillInfo);
    }
}
