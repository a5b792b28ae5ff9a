/*
 * Runs a unit's death on a separate object and decides whether the unit comes back.
 * UnitDeathManage must be called before Start, because it stores the unit, start time, death
 * duration and a frame offset from a shared counter. Start waits that many frames; DeathAnimator
 * then either makes the death final and grants a reward, or marks a relive, and sets up the model
 * effect. Once deathTime has passed, Update brings the unit back or clears its models and destroys
 * this object. Some relive paths leave that destroy to UnitSureRelive.
 */
using UnityEngine;
using System.Collections;

public class Action_Death : MonoBehaviour
{
    public float runTime;
    public float deathTime;

    GameObject  unit;
    GameObject  soulFire;

    /// <summary>
    /// Set after the frame wait, so Update does nothing before DeathAnimator has run.
    /// </summary>
    bool        toTiming = false;
    /// <summary>
    /// Copied from the unit's State; when true, the models keep their meshes and only lose
    /// colliders.
    /// </summary>
    bool        isHoldCorpse = false;

    bool        isFinish = false;
    /// <summary>
    /// Stays false when the unit has no Action_Relive, which makes the death final.
    /// </summary>
    bool        isRelive = false;

    /// <summary>
    /// Frames to wait before DeathAnimator, 0 to 7; successive deaths get different offsets.
    /// </summary>
    int         deathKey;

    UnitSpace.ModelType     modelType;

    PartsBoneBomb           modelBomb;

    void Start()
    {
        StartCoroutine(WaitToFrame(deathKey));
    }
    IEnumerator WaitToFrame(int frame)
	{
		for (int i = 0; i < frame; ++i)
        {
			yield return null;
		}
        toTiming = true;
        DeathAnimator();
	}

    void BombIsFinish()
    {
    }

    void BackIsFinish()
    {
        UnitSureRelive();
    }

    public void UnitSureRelive()
    {
        State mState = unit.GetComponent<State>();

        // Humanoid and puppet models get their whole model back, other generic types only their
        // weapons, and unaction units nothing.
        switch (mState.modelType)
        {
            case UnitSpace.ModelType.humanoid:
                mState.partsBone.ModelsBackAtOnce();
                break;

            case UnitSpace.ModelType.generic:

                switch (mState.partsBone.generType)
                {
                    case UnitSpace.GenerType.puppet:
                        mState.partsBone.ModelsBackAtOnce();
                        break;

                    default:
                        mState.partsBone.WeaponsBackAtOnce();
                        break;
                }
                break;

            //单位身上一个可用的脚本都没有
            case UnitSpace.ModelType.unaction:
                break;
        }

        // The unit must carry Action_Relive for this call.
        Action_Relive reliveMono = unit.GetComponent<Action_Relive>();

        //最终复活
        reliveMono.SureRelive(mState);

        if (soulFire)
        {
            GameObject.Destroy(soulFire);
        }
        GameObject.Destroy(gameObject);
    }

    void Update ()
    {
        if (!toTiming)
        {
            return;
        }
        // isFinish makes this block run once; deathTime counts from UnitDeathManage, not from the
        // end of the frame wait.
        if (!isFinish && Time.time > (runTime + deathTime))
        {
            isFinish = true;
            if (isRelive)
            {
                State mState = unit.GetComponent<State>();
                if (modelBomb)
                {
                    switch (mState.modelType)
                    {
                        case UnitSpace.ModelType.humanoid:
                            soulFire = Skill.EffectUnit(unit, "electricBall", "chest");
                            // Bomb timings derive from deathTime: with a deathTime of 6 they are 3
                            // and 2.
                            modelBomb.BombModelsBack(deathTime / 2, deathTime / 3);
                            break;

                        case UnitSpace.ModelType.generic:
                            switch (mState.partsBone.generType)
                            {
                                case UnitSpace.GenerType.fix:
                                    UnitOrder.PlayAnimator(mState, "relive", 1f);
                                    break;

                                case UnitSpace.GenerType.human:
                                    UnitOrder.PlayAnimator(mState, "relive", 1f);
                                    break;

                                case UnitSpace.GenerType.puppet:
                                    modelBomb.BombModelsBack(deathTime / 2, deathTime / 3);
                                    break;
                            }
                            break;

                        case UnitSpace.ModelType.unaction:
                            break;
                    }
                }
                else
                {
                    // Without a model effect, the relive completes at once.
                    Action_Relive reliveMono = unit.GetComponent<Action_Relive>();

                    //最终复活
                    reliveMono.SureRelive(mState);

                    GameObject.Destroy(gameObject);
                }
            }
            else
            {
                if (modelBomb)
                {
                    // On a final death, a held corpse keeps its models without colliders;
                    // otherwise the models are destroyed.
                    if (isHoldCorpse)
                    {
                        modelBomb.RemoveModelsCollider();
                    }
                    else
                    {
                        modelBomb.DestroyModels();
                    }
                }
                GameObject.Destroy(gameObject);
            }
        }
    }

    public void UnitDeathManage(State state)
    {
        // The shared counter wraps after 7: a death that takes 7 leaves the counter at 0 for the
        // next, so offsets cycle from 0 to 7.
        deathKey = Data.deathKey;
        Data.deathKey++;
        if (Data.deathKey == 8)
        {
            Data.deathKey = 0;
        }

        // Timing starts here, before the frame wait in Start.
        runTime = Time.time;
        deathTime = state.deathTime;
        unit = state.gameObject;
    }

    void DeathReward()
    {
        State xpState = unit.GetComponent<State>();
     
        // Without a killer there is no experience reward.
        if(!xpState.killer)
        {
            return;
        }

        // The trigger sphere is a child of this object, so it goes when this object is destroyed.
        GameObject rewardRange = new GameObject("DeathReward");
        rewardRange.transform.position = transform.position;
        rewardRange.transform.parent = transform;
        SphereCollider rewardCollider = rewardRange.AddComponent<SphereCollider>();
        rewardCollider.isTrigger = true;
        rewardCollider.radius = Data.xpRadius;
        bool[] unitType = {true,false,false};
        bool[] relaType = {true,true,false,false,false};

        ColliderSphereReward reSkill = rewardRange.AddComponent<ColliderSphereReward>();
        // Experience goes to the killer's player, in the amount Unit.UnitXPCount gives for the
        // dead unit.
        int playerId = xpState.killer.GetComponent<State>().playerId;
        reSkill.BaseData(playerId, Unit.UnitXPCount(xpState), unitType, relaType);        
    }

    void DeathAnimator()
    {
        // Nothing is set up if UnitDeathManage was never called.
        if (!unit)
        {
            return;
        }
        isFinish = false;
        State state = unit.GetComponent<State>();
        modelType = state.modelType;

        Action_Relive reliveMono = unit.GetComponent<Action_Relive>();
        if (reliveMono)
        {
            isRelive = reliveMono.UnitIsRelive();
        }

        // The death is made final and the reward granted only when no relive is pending.
        if(!isRelive)
        {
            state.SureDeath();
            DeathReward();
        }

        // A missing or inactive armature gets no model effect, so Update ends the death or relive
        // without one.
        if (!state.armature || !state.armature.activeSelf)
        {
            return;
        }

        switch (modelType)
        {
            case UnitSpace.ModelType.humanoid:
                Animator mAni = state.armature.GetComponent<Animator>();
                if (mAni)
                {
                    // Freezing the Animator holds the pose while PartsBoneBomb takes over the
                    // model parts.
                    mAni.speed = 0;
                }

                if (state.partsBone)
                {
                    isHoldCorpse = state.isHoldCorpse;
                    modelBomb = gameObject.AddComponent<PartsBoneBomb>();
                    modelBomb.BaseData(unit, gameObject);
                }
                break;

            case UnitSpace.ModelType.generic:

                // fix plays the death animation only; human also gets PartsBoneBomb; puppet
                // freezes the Animator, and gets no bomb if it has no Animator.
                switch (state.partsBone.generType)
                {
                    case UnitSpace.GenerType.fix:
                        UnitOrder.PlayAnimator(state, "death", 1f);
                        break;

                    case UnitSpace.GenerType.human:
                        UnitOrder.PlayAnimator(state, "death", 1f);
                        if (state.partsBone)
                        {
                            modelBomb = gameObject.AddComponent<PartsBoneBomb>();
                            modelBomb.BaseData(unit, gameObject);
                        }
                        break;

                    case UnitSpace.GenerType.puppet:
                        mAni = state.armature.GetComponent<Animator>();
                        if (mAni)
                        {
                            mAni.speed = 0;

                            isHoldCorpse = state.isHoldCorpse;
                            modelBomb = gameObject.AddComponent<PartsBoneBomb>();
                            modelBomb.BaseData(unit, gameObject);
                        }
                        break;
                }
                break;

            //单位身上一个可用的脚本都没有
            case UnitSpace.ModelType.unaction:
                //不做模型死亡效果
                break;
        }
    }
}
