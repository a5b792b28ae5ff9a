using UnityEngine;
using System.Collections.Generic;
using UnitSpace;

/// <summary>
/// The state of one unit: its stats (each with the Base, Magic and Prop parts that UnitBase
/// recomputes), the flags that buffs and orders set, the damage it takes, its buffs and its death.
/// The parts the unit is built from (TriggerCtrl, MonoCtrl, Search, OnScreen) sit on its children.
/// </summary>
public class State : MonoBehaviour
{
    #region unit data
    public int typeId;
    public int dataId;
    public int prefabId;
    public int saveListId;
    public int partId;
    public int playerId;
    public int level;
    public int xp;
    public int gold;
    public int goldDiceCount;
    public int goldDiceSides;
    public int devote;
    public int devoteDiceCount;
    public int devoteDiceSides;
    public string unitName;
    public string modelName;
    public string filePath;
    public string action;
    public string[] weaponUse = new string[0];
    public bool isAuto;
    public UnitType unitType;
    public RaceType raceType;
    public CtrlType ctrlType;
    public UnitData unitData;
    public ModelType modelType;
    public MarkType markType;
    public ConsumeType consumeType;

    // Level is written by SoulCore when a hero levels up; the bar shows the new level.
    public int Level
    {
        get { return level; }
        set
        {
            level = value;
            if (meshBloor)
            {
                meshBloor.LevelUpdate();
            }
        }
    }
    #endregion

    #region parts of the unit
    public TriggerCtrl triggerCtrl;
    public MonoCtrl monoCtrl;
    public Search search;
    public OnScreen onScreen;
    public NavMeshAgent agent;
    public AnimatorCtrl animatorCtrl;
    public GameObject armature;
    public PartsBone partsBone;
    public PartsModel[] partsModel = new PartsModel[0];
    public WeaponBone[] weaponBone = new WeaponBone[0];
    public GameObject gridScript;
    public GameObject stateGroup;
    public Transform haloGroup;
    public Transform damagePoint;
    public Transform[] buffPoint = new Transform[0];
    public Transform[] buffPointBone = new Transform[0];
    public SoulCore soulCore;
    public SkillOnGrid skillOnGrid;
    public ItemOnGrid itemOnGrid;
    public WeaponOnGrid weaponOnGrid;
    public PartsOnGrid partsOnGrid;
    public BonesOnGrid bonesOnGrid;
    public SkillInfo skillInfo;
    public UIMeshBloor meshBloor;
    public RaderMark raderMark;
    public UITargetSlot targetSlot;
    public bool itemSlot;
    public float barHight;
    public float radius;
    #endregion

    #region missile
    public GameObject missileDefault;
    public GameObject missileCustom;
    public MissileInfo missileInfo;
    public Transform[] missilePoint = new Transform[0];
    public string[] missileEffect = new string[0];
    public float misSpd;
    public float misRate;
    #endregion

    #region HP MP AP
    public float HP;
    public float HPBase;
    public float HPMagic;
    public float HPRestore;
    public float HPRestoreBase;
    public float HPRestoreMagic;
    public float HPRateRestore;
    public float HPRateRestoreBase;
    public float HPRateRestoreMagic;

    public float MP;
    public float MPBase;
    public float MPMagic;
    public float MPRestore;
    public float MPRestoreBase;
    public float MPRestoreMagic;
    public float MPRateRestore;
    public float MPRateRestoreBase;
    public float MPRateRestoreMagic;

    public float AP;
    public float APBase;
    public float APMagic;
    public float APRestore;
    public float APRestoreBase;
    public float APRestoreMagic;
    #endregion

    #region fight values
    public DamageType attackType;
    public float atk;
    public float atkBase;
    public float atkMagic;
    public float atkSpd;
    public float atkSpdBase;
    public float atkSpdMagic;
    public float atkSpdProp;
    public float atkSpdSize;
    public float atkSpdData;
    public float atkRange;
    public float atkMiss;
    public float atkMissBase;
    public float atkMissMagic;
    public float def;
    public float defBase;
    public float defMagic;
    public float magicDef;
    public float magicDefBase;
    public float magicDefMagic;
    public float movSpd;
    public float movSpdBase;
    public float movSpdMagic;
    public float movSpdData;
    public float damRange;
    public float damRangeBase;
    public float damRangeMagic;
    public float damRangeData;
    public float miss;
    public float missBase;
    public float missMagic;
    public float knock;
    public float knockBase;
    public float knockMagic;
    public float knoPower;
    public float knoPowerBase;
    public float knoPowerMagic;
    public float suckBlood;
    public float suckBloodBase;
    public float suckBloodMagic;
    public float immune;
    public float immuneBase;
    public float immuneMagic;
    public float skillDamage;
    public float skillDamageBase;
    public float skillDamageMagic;
    public float reduceCD;
    public float reduceCDBase;
    public float reduceCDMagic;
    public int diceNum;
    public int diceSides;
    public float buffer;
    public float damPoint;
    public float turnSpeed = 360;
    public float turnAngle;
    public int spellTime;
    public float deathTime = 3;
    public float summonTime;
    public float summonLast;
    #endregion

    #region orders and targets
    public GameObject target;
    public State targetstate;
    public GameObject clickTarget;
    public Vector3 targetLoc;
    public Vector3 birthLoc;
    public Vector3 returnLoc;
    public string lastAction;
    public float lastSpeed;
    #endregion

    #region damage
    // The hit being taken: damaged events may change lastDamage before it is taken from HP.
    public float lastDamage;
    public DamageType lastType;
    public GameObject damager;
    public GameObject killer;
    #endregion

    #region flags
    public bool IsActive;
    public bool IsAidoing;
    public bool IsLaunch;
    public bool IsDead;
    public bool IsJugeDead;
    public bool IsStop;
    public bool IsStopSleep;
    public bool IsNoSleep;
    public bool IsMove;
    public bool IsMoveAttack;
    public bool IsAttack;
    public bool IsAttacking;
    public bool IsSpell;
    public bool IsDelaySpell;
    public bool IsHold;
    public bool IsReturn;
    public bool IsTurn;
    public bool IsCanTurn;
    public bool IsSearch;
    public bool IsOutcast;
    public bool IsSummoned;
    public bool IsOnScren;
    public bool IsHideBar;
    public bool IsShowGlo;
    public bool IsRsAniSpd;
    public bool IsStunned;
    public bool IsNoMove;
    public bool IsNoAtk;
    public bool IsNoSpell;
    public bool IsNoItem;
    public bool IsNoWeapon;
    public bool IsNoSoul;
    public bool IsNoOrder;
    public bool IsUnrivaled;
    public bool IsCloaking;
    public bool IsHPRestore = true;
    public bool IsMPRestore = true;
    public bool IsAPRestore = true;
    public bool IsPickItem;
    public bool IsPickWeapon;
    public bool IsPickPart;
    public bool IsDorpItem;
    public bool IsDorpWeapon;
    public bool isRemote;
    public bool isHoldCorpse;
    public bool isNoSetAnima;
    public bool isNoSetWeapo;
    #endregion

    // Buffs on the unit. A removed buff leaves an empty slot, so indexes stay valid while callers
    // walk the list; AddUnitBuff fills the first empty slot.
    public GameObject[] buffList = new GameObject[0];

    List<GameObject> effectList = new List<GameObject>();
    GameObject selectCircle;
    bool isRestoreHP;
    bool isRestoreMP;

    void Awake()
    {
        // The parts are children of the unit; a prefab may already name them.
        if (!triggerCtrl)
        {
            triggerCtrl = GetComponentInChildren<TriggerCtrl>();
        }
        if (!monoCtrl)
        {
            monoCtrl = GetComponentInChildren<MonoCtrl>();
        }
        if (!search)
        {
            search = GetComponentInChildren<Search>();
        }
        if (!onScreen)
        {
            onScreen = GetComponentInChildren<OnScreen>();
        }
        if (!damagePoint)
        {
            damagePoint = transform;
        }
        // Halos and the monos of skills on the unit hang under these two children.
        if (!haloGroup)
        {
            haloGroup = ChildGroup("haloGroup");
        }
        if (!stateGroup)
        {
            stateGroup = ChildGroup("stateGroup").gameObject;
        }
    }

    Transform ChildGroup(string groupName)
    {
        Transform group = transform.Find(groupName);
        if (!group)
        {
            group = new GameObject(groupName).transform;
            group.parent = transform;
            group.localPosition = Vector3.zero;
        }
        return group;
    }

    void Start()
    {
        // The AI behaviours sit beside MonoCtrl and are collected once they all exist.
        if (monoCtrl)
        {
            monoCtrl.BeginMonoCtrl();
        }
        // A living unit is judged on screen from its first frame, as a revived one is again.
        if (onScreen && !IsDead)
        {
            onScreen.ResetOnScreen();
        }
    }

    void Update()
    {
        if (IsDead)
        {
            return;
        }
        // Restore runs per second of game time until the pool is full.
        if (isRestoreHP)
        {
            if (IsHPRestore)
            {
                AddHP(HPRestore * Time.deltaTime);
            }
            if (HPRestore <= 0 || HP >= HPBase + HPMagic)
            {
                isRestoreHP = false;
            }
        }
        if (isRestoreMP)
        {
            if (IsMPRestore)
            {
                AddMP(MPRestore * Time.deltaTime);
            }
            if (MPRestore <= 0 || MP >= MPBase + MPMagic)
            {
                isRestoreMP = false;
            }
        }
    }

    #region set up
    /// <summary>
    /// Fight values for the unit's level: for a unit whose data is isAuto (it holds no fight values of
    /// its own), the race table gives base plus growth times level. Other units, and a scene without
    /// the race table, keep the values the unit type already holds.
    /// </summary>
    public void AutoFightData()
    {
        if (Data.raceFight && isAuto)
        {
            Data.raceFight.RaceFightData(this);
        }
        UpdateFullState();
    }

    /// <summary>
    /// Clears every fight value to zero before a unit's data is read, so nothing of the prefab
    /// mixes with it.
    /// </summary>
    public void ResetUnitBaseData()
    {
        UnitBase.HPMaxBase(this, 0);
        UnitBase.HPRestoreBase(this, 0);
        UnitBase.HPRateRestoreBase(this, 0);
        UnitBase.MPMaxBase(this, 0);
        UnitBase.MPRestoreBase(this, 0);
        UnitBase.MPRateRestoreBase(this, 0);
        UnitBase.APMaxBase(this, 0);
        UnitBase.APRestoreBase(this, 0);
        UnitBase.AttackBase(this, 0);
        UnitBase.AttackSpeedBase(this, 0);
        UnitBase.DefenseBase(this, 0);
        UnitBase.MoveSpeedBase(this, 0);
        UnitBase.MagicDefenseBase(this, 0);
        UnitBase.MissBase(this, 0);
        UnitBase.AtkMissBase(this, 0);
        UnitBase.KnockBase(this, 0);
        UnitBase.KnockPowerBase(this, 0);
        UnitBase.SuckBloodBase(this, 0);
        UnitBase.ImmuneDamageBase(this, 0);
        UnitBase.SkillDamageBase(this, 0);
        UnitBase.ReduceCDBase(this, 0);
        UnitBase.DamageRangeBase(this, 0);
    }

    /// <summary>
    /// Search starts again from nothing, with the sphere sized to the current attack range.
    /// </summary>
    public void ResetSearch()
    {
        IsSearch = false;
        search.rangeUnits = new GameObject[0];
        search.rangeEnemy = new Transform[0];
        search.BaseData(this);
    }

    /// <summary>
    /// One cooldown per name, shared by every skill of the unit that uses the name. Each sits on
    /// its own object under the unit's "coolDelay" child.
    /// </summary>
    public CoolDelay AssignCoolDelay(string coolName)
    {
        Transform group = ChildGroup("coolDelay");
        Transform one = group.Find(coolName);
        if (!one)
        {
            one = new GameObject(coolName).transform;
            one.parent = group;
            one.localPosition = Vector3.zero;
            return one.gameObject.AddComponent<CoolDelay>();
        }
        return one.GetComponent<CoolDelay>();
    }

    // The setters Unit calls when summons get their values.
    public void HPMaxBase(float data)
    {
        UnitBase.HPMaxBase(this, data);
    }
    public void AttackBase(float data)
    {
        UnitBase.AttackBase(this, data);
    }
    public void DefenseBase(float data)
    {
        UnitBase.DefenseBase(this, data);
    }
    public void AttackSpeedBase(float data)
    {
        UnitBase.AttackSpeedBase(this, data);
    }
    public void MoveSpeedBase(float data)
    {
        UnitBase.MoveSpeedBase(this, data);
    }
    #endregion

    #region HP MP AP change
    public void AddHP(float data)
    {
        // A dead unit is not healed; HP never goes over the maximum.
        if (IsDead)
        {
            return;
        }
        HP += data;
        if (HP > HPBase + HPMagic)
        {
            HP = HPBase + HPMagic;
        }
        UpdateStateUI(PropertyType.HP);
    }
    public void AddMP(float data)
    {
        if (IsDead)
        {
            return;
        }
        MP += data;
        if (MP > MPBase + MPMagic)
        {
            MP = MPBase + MPMagic;
        }
        UpdateStateUI(PropertyType.MP);
    }
    public void AddAP(float data)
    {
        if (IsDead)
        {
            return;
        }
        AP += data;
        if (AP > APBase + APMagic)
        {
            AP = APBase + APMagic;
        }
        UpdateStateUI(PropertyType.AP);
    }
    /// <summary>
    /// A cost paid in HP never kills by itself; the caller checks what is left.
    /// </summary>
    public void ConsumeHP(float data)
    {
        HP -= data;
        UpdateStateUI(PropertyType.HP);
        EnableStateRestoreHP();
    }
    public void ConsumeMP(float data)
    {
        MP -= data;
        if (MP < 0)
        {
            MP = 0;
        }
        UpdateStateUI(PropertyType.MP);
        EnableStateRestoreMP();
    }
    public void ConsumeAP(float data)
    {
        AP -= data;
        if (AP < 0)
        {
            AP = 0;
        }
        UpdateStateUI(PropertyType.AP);
    }
    /// <summary>
    /// Restore starts when there is something to restore and a positive rate, and runs in Update
    /// until HP is full again.
    /// </summary>
    public void EnableStateRestoreHP()
    {
        if (HPRestore > 0 && HP < HPBase + HPMagic)
        {
            isRestoreHP = true;
        }
    }
    public void EnableStateRestoreMP()
    {
        if (MPRestore > 0 && MP < MPBase + MPMagic)
        {
            isRestoreMP = true;
        }
    }
    #endregion

    #region damage
    /// <summary>
    /// Skill damage: the speller's skillDamage percent adds to it, then this unit's defence for
    /// the damage type. A soul skill first lets the speller's soulSkillDamage handlers change the
    /// hit. Returns the damage taken.
    /// </summary>
    public float SkillDamage(GameObject source, float data, DamageType damType, SkillType skillType)
    {
        if (!IsCanDamaged())
        {
            return 0;
        }
        State sourceState = source ? source.GetComponent<State>() : null;
        if (sourceState)
        {
            data *= 1 + sourceState.skillDamage * 0.01f;
        }
        DamageBegin(source, data, damType);
        if (skillType == SkillType.soul && sourceState)
        {
            TriggerCtrl spellerTrigger = sourceState.triggerCtrl;
            if (spellerTrigger.soulSkillDamage.Length != 0)
            {
                spellerTrigger.spelled = gameObject;
                spellerTrigger.TriggerMethod(spellerTrigger.soulSkillDamage);
            }
        }
        DamagedEvent();
        float damage = LoseHP();
        DamageEnd("skill");
        return damage;
    }

    /// <summary>
    /// An attack that has already passed the miss and knock rolls of the attacker. This unit's
    /// attacked-damage handlers see the attacker, the attacker sucks blood from the damage taken,
    /// and the attacker's attack-ready and attack-end handlers see this unit as attacked. Returns
    /// the damage taken.
    /// </summary>
    public float AttackDamage(GameObject source, float data, DamageType damType)
    {
        if (!IsCanDamaged())
        {
            return 0;
        }
        State sourceState = source ? source.GetComponent<State>() : null;
        // The attacker's ready events run before the hit, as a missile's ready events do.
        if (sourceState && sourceState.triggerCtrl.atkReadyEvent.Length != 0)
        {
            sourceState.triggerCtrl.attacked = gameObject;
            sourceState.triggerCtrl.TriggerMethod(sourceState.triggerCtrl.atkReadyEvent);
        }
        DamageBegin(source, data, damType);
        AttackedEvent(source);
        DamagedEvent();
        float damage = LoseHP();
        if (sourceState)
        {
            SuckBlood(sourceState, damage);
            TriggerCtrl atkTrigger = sourceState.triggerCtrl;
            if (atkTrigger.atkEndEvent.Length != 0)
            {
                atkTrigger.attacked = gameObject;
                atkTrigger.lastFloat = damage;
                atkTrigger.TriggerMethod(atkTrigger.atkEndEvent);
            }
        }
        DamageEnd("attack");
        return damage;
    }

    /// <summary>
    /// The hit of an attack missile. On arrival this unit's handlers may change the missile's
    /// damage; the missile's ready events run before the hit and its end events after it, in
    /// place of the attacker's own attack-end events.
    /// </summary>
    public void AttackDamageMissile(GameObject missileObj)
    {
        if (!IsCanDamaged())
        {
            return;
        }
        Missile missile = missileObj.GetComponent<Missile>();
        if (triggerCtrl.atkMissileArrive.Length != 0)
        {
            triggerCtrl.arriveMissile = missileObj;
            triggerCtrl.TriggerMethod(triggerCtrl.atkMissileArrive);
        }
        missile.TriggerMethod(missile.atkReadyEvent);
        DamageBegin(missile.speller, missile.damValue, missile.damageType);
        AttackedEvent(missile.speller);
        DamagedEvent();
        float damage = LoseHP();
        if (missile.speller)
        {
            State sourceState = missile.speller.GetComponent<State>();
            if (sourceState)
            {
                SuckBlood(sourceState, damage);
            }
        }
        missile.TriggerMethod(missile.atkEndEvent);
        DamageEnd("attack");
    }

    /// <summary>
    /// Damage from a skill's effect rather than from the skill itself: defence and the damaged
    /// events apply, the speller's skill damage does not.
    /// </summary>
    public void DamageTarget(GameObject source, float data, DamageType damType)
    {
        if (!IsCanDamaged())
        {
            return;
        }
        DamageBegin(source, data, damType);
        DamagedEvent();
        LoseHP();
        DamageEnd("damage");
    }

    /// <summary>
    /// As DamageTarget without the damaged events, so a handler can pass damage on without
    /// running the handlers again; the hit the handler runs in keeps its own lastDamage.
    /// </summary>
    public void DamageTargetUnEvent(GameObject source, float data, DamageType damType)
    {
        if (!IsCanDamaged())
        {
            return;
        }
        float pending = lastDamage;
        DamageBegin(source, data, damType);
        LoseHP();
        DamageEnd("damage");
        lastDamage = pending;
    }

    /// <summary>
    /// Shared damage that can not kill: no source, no events, and HP stays at 1 or more.
    /// </summary>
    public void DamageTargetUnDead(float data, DamageType damType)
    {
        if (!IsCanDamaged())
        {
            return;
        }
        lastType = damType;
        lastDamage = DefenseDamage(data, damType);
        if (lastDamage > HP - 1)
        {
            lastDamage = HP > 1 ? HP - 1 : 0;
        }
        LoseHP();
    }

    /// <summary>
    /// HP has reached 0. The death-damage handlers may still keep the unit alive by raising HP or
    /// by clearing lastValid; otherwise it dies, and the killer is rewarded and told. damKind is
    /// how the last hit came: "attack" also fires the killer's attack-kill events.
    /// </summary>
    public void DamagedDispose(string damKind, float overKill)
    {
        if (HP > 0 || IsDead)
        {
            return;
        }
        if (triggerCtrl.deathDamEvent.Length != 0)
        {
            triggerCtrl.deadDamager = damager;
            triggerCtrl.lastFloat = overKill;
            triggerCtrl.lastValid = true;
            triggerCtrl.TriggerMethod(triggerCtrl.deathDamEvent);
            if (!triggerCtrl.lastValid || HP > 0)
            {
                if (HP < 1)
                {
                    HP = 1;
                }
                UpdateStateUI(PropertyType.HP);
                return;
            }
        }
        DeathState();
        if (!killer || killer == gameObject)
        {
            return;
        }
        State killerState = killer.GetComponent<State>();
        if (!killerState)
        {
            return;
        }
        TriggerCtrl killerTrigger = killerState.triggerCtrl;
        killerTrigger.deader = gameObject;
        if (damKind == "attack" && killerTrigger.atkKillEvent.Length != 0)
        {
            killerTrigger.TriggerMethod(killerTrigger.atkKillEvent);
        }
        if (killerTrigger.killerEvent.Length != 0)
        {
            killerTrigger.TriggerMethod(killerTrigger.killerEvent);
        }
        // Gold goes to the killer's player for enemies only.
        if (Unit.playerTeam && UnitBuff.RelationState(killerState.playerId, playerId) == RelaType.enemy)
        {
            Unit.playerTeam.PlayerGoldData(killerState.playerId, Unit.UnitGoldCount(this));
        }
    }

    /// <summary>
    /// The unit dies: AI, agent and effects stop, the death events fire, and a "death" object with
    /// Action_Death runs the death and either removes or revives the unit.
    /// </summary>
    public void DeathState()
    {
        if (IsDead)
        {
            return;
        }
        HP = 0;
        IsDead = true;
        IsJugeDead = true;
        killer = damager;
        isRestoreHP = false;
        isRestoreMP = false;
        if (monoCtrl)
        {
            monoCtrl.StopAllMono();
        }
        Unit.AgentEnabled(this, false);
        gameObject.layer = LayerMask.NameToLayer("Default");
        EffectListEmission(false);
        DeleteCircle();
        if (onScreen)
        {
            onScreen.DisappearOnScreen();
        }
        if (triggerCtrl.deathEvent.Length != 0)
        {
            triggerCtrl.deader = gameObject;
            triggerCtrl.TriggerMethod(triggerCtrl.deathEvent);
        }
        GameObject death = new GameObject("death");
        death.transform.position = transform.position;
        Action_Death deathMono = death.AddComponent<Action_Death>();
        deathMono.UnitDeathManage(this);
    }

    /// <summary>
    /// The unit will not revive: its map save is marked dead and it is removed after deathTime.
    /// </summary>
    public void SureDeath()
    {
        if (!IsSummoned)
        {
            SaveMapUnit.SaveUnitHP(prefabId, 0);
        }
        gameObject.AddComponent<UnitDestroy>();
    }

    bool IsCanDamaged()
    {
        if (HP <= 0 || IsUnrivaled || IsDead)
        {
            return false;
        }
        return true;
    }

    void DamageBegin(GameObject source, float data, DamageType damType)
    {
        damager = source;
        lastType = damType;
        lastDamage = DefenseDamage(data, damType);
    }

    /// <summary>
    /// attack damage is lowered by def the way armour works: each point takes about 6% off, with
    /// less for every further point (def 10 takes 37.5% off), and negative def adds damage the same
    /// way (def -10 adds 37.5%). magic damage is lowered by magicDef percent. Both then lose immune
    /// points. real damage keeps its value.
    /// </summary>
    float DefenseDamage(float data, DamageType damType)
    {
        switch (damType)
        {
            case DamageType.attack:
                data *= 1 - def * 0.06f / (1 + Mathf.Abs(def) * 0.06f);
                break;
            case DamageType.magic:
                data *= 1 - magicDef * 0.01f;
                break;
            case DamageType.real:
                return data;
        }
        data -= immune;
        if (data < 0)
        {
            data = 0;
        }
        return data;
    }

    void AttackedEvent(GameObject source)
    {
        if (triggerCtrl.atkedDamagEvent.Length != 0)
        {
            triggerCtrl.attacker = source;
            triggerCtrl.lastFloat = lastDamage;
            triggerCtrl.TriggerMethod(triggerCtrl.atkedDamagEvent);
        }
    }

    void DamagedEvent()
    {
        if (triggerCtrl.damagedEvent.Length != 0)
        {
            triggerCtrl.lastFloat = lastDamage;
            triggerCtrl.TriggerMethod(triggerCtrl.damagedEvent);
        }
    }

    /// <summary>
    /// Takes lastDamage from HP. A hit brought to nothing shows the immune text instead.
    /// </summary>
    float LoseHP()
    {
        if (lastDamage <= 0)
        {
            lastDamage = 0;
            if (IsOnScren)
            {
                Data.CreateFloat3DText(Data.immune, damagePoint.position,
                    new Vector3(0, 8, -3), Color.white, 0.3f, transform.position.y);
            }
            return 0;
        }
        HP -= lastDamage;
        UpdateDamageUI(lastDamage);
        UpdateStateUI(PropertyType.HP);
        EnableStateRestoreHP();
        return lastDamage;
    }

    void DamageEnd(string damKind)
    {
        if (HP <= 0)
        {
            DamagedDispose(damKind, -HP);
        }
    }

    // suckBlood is the percent of the damage dealt that heals the attacker.
    void SuckBlood(State attacker, float damage)
    {
        if (attacker.suckBlood > 0 && damage > 0)
        {
            attacker.AddHP(damage * attacker.suckBlood * 0.01f);
        }
    }
    #endregion

    #region buffs
    /// <summary>
    /// The buff goes into the first empty slot, takes this unit as its target, runs its start
    /// events and changes the stat it names.
    /// </summary>
    public void AddUnitBuff(GameObject buff)
    {
        if (System.Array.IndexOf(buffList, buff) != -1)
        {
            return;
        }
        int index = System.Array.IndexOf(buffList, null);
        if (index == -1)
        {
            GameObject[] list = new GameObject[buffList.Length + 1];
            buffList.CopyTo(list, 0);
            index = buffList.Length;
            buffList = list;
        }
        buffList[index] = buff;
        BuffInfo info = buff.GetComponent<BuffInfo>();
        info.target = gameObject;
        info.BuffStartTargetTrigger();
        ResetBuffEffect(info);
    }

    /// <summary>
    /// Takes the buff off and destroys it; its remove events run first.
    /// </summary>
    public void DeleteSelectBuff(GameObject buff)
    {
        DeleteSelectBuff(System.Array.IndexOf(buffList, buff));
    }
    public void DeleteSelectBuff(int index)
    {
        if (index < 0 || index >= buffList.Length || !buffList[index])
        {
            return;
        }
        GameObject buff = buffList[index];
        RemoveBuffAt(index);
        Destroy(buff);
    }

    /// <summary>
    /// Takes the buff off but keeps it: passive and hold buffs belong to their skill or station
    /// and may be put on again.
    /// </summary>
    public void RemoveSelectBuff(GameObject buff)
    {
        int index = System.Array.IndexOf(buffList, buff);
        if (index == -1 || !buff)
        {
            return;
        }
        RemoveBuffAt(index);
    }

    /// <summary>
    /// A basis buff also changed the stat's base when it was added; that change is undone before
    /// the buff is deleted.
    /// </summary>
    public void ClearSelectBasic(GameObject buff)
    {
        if (!buff)
        {
            return;
        }
        BuffInfo info = buff.GetComponent<BuffInfo>();
        info.ReduceUnitBaseProperty(this);
        DeleteSelectBuff(buff);
    }

    void RemoveBuffAt(int index)
    {
        GameObject buff = buffList[index];
        buffList[index] = null;
        BuffInfo info = buff.GetComponent<BuffInfo>();
        info.BuffRemoveTargetTrigger();
        SkillMagic magic = buff.GetComponent<SkillMagic>();
        if (magic)
        {
            magic.RemoveTargetMagic(gameObject);
        }
        ResetBuffEffect(info);
    }

    /// <summary>
    /// Recomputes the stat the buff names from every buff in the list, after a buff was added,
    /// removed or its data changed, and shows the change.
    /// </summary>
    public void ResetBuffEffect(BuffInfo info)
    {
        ResetBuffEffectNoUI(info);
        BuffListUI(info.gameObject);
    }

    public void ResetBuffEffectNoUI(BuffInfo info)
    {
        switch (info.propertyType)
        {
            case PropertyType.atk:
                UnitBase.AttackAdd(this, 0);
                break;
            case PropertyType.def:
                UnitBase.DefenseAdd(this, 0);
                break;
            case PropertyType.atkSpd:
                UnitBase.AttackSpeedMagic(this);
                break;
            case PropertyType.movSpd:
                UnitBase.MoveSpeedAdd(this, 0);
                break;
            case PropertyType.HP:
                UnitBase.HPMaxAdd(this, 0);
                break;
            case PropertyType.HPRestore:
                UnitBase.HPRestoreAdd(this, 0);
                break;
            case PropertyType.HPRateRestore:
                UnitBase.HPRateRestoreAdd(this, 0);
                break;
            case PropertyType.MP:
                UnitBase.MPMaxAdd(this, 0);
                break;
            case PropertyType.MPRestore:
                UnitBase.MPRestoreAdd(this, 0);
                break;
            case PropertyType.MPRateRestore:
                UnitBase.MPRateRestoreAdd(this, 0);
                break;
            case PropertyType.AP:
                UnitBase.APMaxMagic(this);
                break;
            case PropertyType.APRestore:
                UnitBase.APRestoreMagic(this);
                break;
            case PropertyType.miss:
                UnitBase.MissAdd(this, 0);
                break;
            case PropertyType.atkMiss:
                UnitBase.AtkMissAdd(this, 0);
                break;
            case PropertyType.knock:
                UnitBase.KnockAdd(this, 0);
                break;
            case PropertyType.knoPower:
                UnitBase.KnockPowerAdd(this, 0);
                break;
            case PropertyType.suckBlood:
                UnitBase.SuckBloodAdd(this, 0);
                break;
            case PropertyType.magicDef:
                UnitBase.MagicDefenseAdd(this, 0);
                break;
            case PropertyType.immune:
                UnitBase.ImmuneDamageAdd(this, 0);
                break;
            case PropertyType.reduceCD:
                UnitBase.ReduceCDAdd(this, 0);
                break;
            case PropertyType.skillDamage:
                UnitBase.SkillDamageAdd(this, 0);
                break;
            case PropertyType.damRange:
                UnitBase.DamageRangeAdd(this, 0);
                break;
        }
    }

    /// <summary>
    /// The buffs show on the target panel through its fight values; only the unit shown there is
    /// refreshed. Without a buff every buffed value is refreshed.
    /// </summary>
    public void BuffListUI(GameObject buff)
    {
        if (!targetSlot)
        {
            return;
        }
        BuffShowUpdate();
        if (buff)
        {
            UITargetFightUpdate(buff.GetComponent<BuffInfo>().propertyType);
            return;
        }
        foreach (GameObject one in buffList)
        {
            if (one)
            {
                UITargetFightUpdate(one.GetComponent<BuffInfo>().propertyType);
            }
        }
    }

    /// <summary>
    /// The target panel's buff icons (the UIBuffShow under its "buff" child, in order) show the
    /// buffs of the unit on the panel; the icons left over are hidden.
    /// </summary>
    public void BuffShowUpdate()
    {
        UIBuffShow[] shows = targetSlot.transform.Find("buff").GetComponentsInChildren<UIBuffShow>(true);
        int count = 0;
        foreach (GameObject one in buffList)
        {
            if (one && count < shows.Length)
            {
                shows[count].BuffShowOpen(one.GetComponent<BuffInfo>());
                count++;
            }
        }
        for (int i = count; i < shows.Length; i++)
        {
            shows[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region effects
    public void EffectListAdd(GameObject effect)
    {
        effectList.RemoveAll(one => !one);
        if (!effectList.Contains(effect))
        {
            effectList.Add(effect);
        }
    }

    /// <summary>
    /// Effects on the unit stop emitting at death and start again on revival.
    /// </summary>
    public void EffectListEmission(bool info)
    {
        foreach (GameObject effect in effectList)
        {
            if (!effect)
            {
                continue;
            }
            foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>())
            {
                if (info)
                {
                    particle.Play();
                }
                else
                {
                    particle.Stop();
                }
            }
        }
    }
    #endregion

    #region select circle
    /// <summary>
    /// The ring under the unit, coloured by its relation to the selecting unit and sized by its
    /// radius.
    /// </summary>
    public void OpenSelectCircle(GameObject selector)
    {
        RelaType rela = UnitBuff.RelationState(selector.GetComponent<State>().playerId, playerId);
        if (selector == gameObject)
        {
            rela = RelaType.self;
        }
        if (!selectCircle)
        {
            Object prefab = Resources.Load("unit/selectUnit");
            selectCircle = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
            selectCircle.name = "selectUnit";
            selectCircle.transform.parent = transform;
            selectCircle.GetComponent<SelectUnit>().Select(rela, radius);
        }
        else
        {
            selectCircle.GetComponent<SelectUnit>().SelectColor(rela);
        }
        selectCircle.SetActive(true);
    }

    public void CloseSelectCircle()
    {
        if (selectCircle)
        {
            selectCircle.SetActive(false);
        }
    }

    public void DeleteCircle()
    {
        if (selectCircle)
        {
            Destroy(selectCircle);
            selectCircle = null;
        }
    }
    #endregion

    #region UI
    /// <summary>
    /// HP, MP and AP on the bar and on the target panel.
    /// </summary>
    public void UpdateFullState()
    {
        UpdateStateUI(PropertyType.HP);
    }

    /// <summary>
    /// Asks for the target panel's HP and MP refresh, as SoulCore.UITargeXPUpdate does for XP.
    /// </summary>
    public void UITargeStateUpdate()
    {
        if (targetSlot && !GetComponent<UITargetState>())
        {
            gameObject.AddComponent<UITargetState>();
        }
    }

    public void UpdateStateUI(PropertyType type)
    {
        if (meshBloor)
        {
            meshBloor.BloorFillUpdate();
        }
        // The panel refresh waits a few frames, so many changes make one refresh.
        if (targetSlot && !GetComponent<UITargetState>())
        {
            gameObject.AddComponent<UITargetState>();
        }
    }

    public void UpdateDamageUI(float lostData)
    {
        if (meshBloor)
        {
            meshBloor.UpdateDamage(lostData);
        }
    }

    /// <summary>
    /// Fight values shown on the target panel, gathered by UITargetFight for a few frames.
    /// </summary>
    public void UITargetFightUpdate(PropertyType type)
    {
        if (!targetSlot)
        {
            return;
        }
        UITargetFight targetFight = GetComponent<UITargetFight>();
        if (!targetFight)
        {
            targetFight = gameObject.AddComponent<UITargetFight>();
        }
        targetFight.UpdateProperty(type);
    }
    #endregion
}
