/*
 * Runs a unit's attack loop each physics tick, reading and writing the State component on the
 * parent object. With no swing under way, the approach phase walks toward the target until it is
 * within the target's radius plus attack range on the ground plane, turns to face it, and after
 * the cooldown starts one of two attack animations. The swing phase waits for the damage point,
 * re-checks range and target, rolls damage and applies it directly or through a spawned missile,
 * then after the full cooldown returns to approaching. AI_Hold keeps an idle unit standing and
 * polls for an enemy to attack.
 */
using UnityEngine;
using UnitSpace;

public class AI_Attack : MonoBehaviour
{
    State state;
    Transform character;
    DamageState damageState;
    /// <summary>
    /// Approach flag that is set on every approach check, so the in-range setup below runs on each
    /// tick the unit is in range.
    /// </summary>
    bool closeProcess;
    /// <summary>
    /// True while the unit is still turning toward the target before it may swing; cleared when it
    /// leaves range or a swing finishes.
    /// </summary>
    bool rotProcess;
    /// <summary>
    /// True from the start of a swing until its cooldown ends or the target steps out of range;
    /// FixedUpdate uses it to choose the swing phase over the approach phase.
    /// </summary>
    bool atkProcess;
    /// <summary>
    /// False while the current swing has not yet dealt its damage; OnEnable sets it true so no
    /// damage is pending at start.
    /// </summary>
    bool damProcess;
    /// <summary>
    /// When true, targets whose player is a friend of this unit's player are rejected as invalid.
    /// </summary>
    bool isRelation = true;
    /// <summary>
    /// When true, chasing uses MoveSupport for every control type, and the flag is passed on to
    /// spawned missiles.
    /// </summary>
    bool isForce = false;
    /// <summary>
    /// Largest angle in degrees between facing and target direction at which a swing may start.
    /// </summary>
    float atkAngle = 90;
    /// <summary>
    /// Damage from the most recent roll, after any knock multiplier.
    /// </summary>
    float atkData;
    /// <summary>
    /// Flattened direction to the target, taken at the start of each swing and reused for turning
    /// during it.
    /// </summary>
    Vector3 direction;
    /// <summary>
    /// Template sound object, created on the first hit and cloned for each later sound.
    /// </summary>
    GameObject audioSource;
    public AudioClip attackClip1;
    public AudioClip attackClip2;
    /// <summary>
    /// Clip chosen for the current swing, played when damage lands.
    /// </summary>
    AudioClip lastClip;
    AudioClip atkDefault;
    /// <summary>
    /// 0 or 1 for the attack animation chosen; also indexes the missile spawn point on models with
    /// several points.
    /// </summary>
    int atkIndex;
    /// <summary>
    /// Tick counter that throttles re-pathing for computer units.
    /// </summary>
    int trace;

    /// <summary>
    /// Time.time at which the current or last swing started; both the cooldown and the damage point
    /// are measured from it.
    /// </summary>
    float attackTime;
    /// <summary>
    /// Angular velocity kept between SmoothDampAngle calls so turning stays smooth across ticks.
    /// </summary>
    float yVelocity;
    /// <summary>
    /// Control type copied in OnEnable; chasing and target loss use this copy, while the approach
    /// check reads state.ctrlType live.
    /// </summary>
    CtrlType ctrlType;
    TriggerCtrl triggerCtrl;

    public float AtkData
    {
        get { return atkData; }
        set { atkData = value; }
    }
    public bool IsRelation
    {
        get { return isRelation; }
        set { isRelation = value; }
    }
    public bool IsForce
    {
        get { return isForce; }
        set { isForce = value; }
    }

    /// <summary>
    /// Registers this component with the MonoCtrl on the same object so that controller can reach
    /// it.
    /// </summary>
    void Awake()
    {
        character = transform.parent;
        state = character.GetComponent<State>();
        triggerCtrl = state.triggerCtrl;
        GetComponent<MonoCtrl>().AttackAI = this;
    }
    void OnEnable()
    {
        // The default clip is fetched once and kept across later enables.
        if (!atkDefault)
        {
            atkDefault = Data.atkDefault;
        }
        state.IsAttack = true;
        // Start in the approach phase with no pending damage; attackTime 0 lets the first swing
        // begin as soon as Time.time exceeds atkSpdData.
        atkProcess = false;
        damProcess = true;
        attackTime = 0;
        ctrlType = state.ctrlType;
    }
    void OnDisable()
    {
        // Clears the attack flags on State so other code no longer sees the unit as attacking.
        state.IsAttack = false;
        state.IsAttacking = false;
        atkProcess = false;
        rotProcess = false;
    }
    /// <summary>
    /// Overrides the sounds for the two attacks; a null clip falls back to the default at swing
    /// time.
    /// </summary>
    public void AddAttackClip(AudioClip sound1, AudioClip sound2)
    {
        attackClip1 = sound1;
        attackClip2 = sound2;
    }
    public void RemoveAttackClip()
    {
        attackClip1 = null;
        attackClip2 = null;
    }
    void FixedUpdate()
    {
        // Each tick runs exactly one phase: the swing phase while atkProcess is set, otherwise the
        // approach phase.
        if (atkProcess)
        {
            AttackTargetProcess();
            return;
        }
        CloseTargetProcess();
    }
    /// <summary>
    /// Turns one smoothing step toward the target and returns the angle still left between facing
    /// and target direction. It returns 0, which callers treat as facing, when the unit is off
    /// screen or can neither move nor turn. The yaw is the angle from world forward, signed by the
    /// side the target lies on: a target along +X gives +90, along -X gives -90. SmoothDampAngle
    /// uses 180/turnSpeed as smooth time, so turnSpeed 360 gives about 0.5 s.
    /// </summary>
    float FacingTarget()
    {
        float angle = 360;
        if (!state.IsOnScren)
        {
            return 0;
        }
        if (state.movSpd > 0 || state.IsCanTurn)
        {
            direction = state.target.transform.position - character.position;
            direction.Normalize();
            // Height is dropped after normalizing, so the vector may be shorter than one; only its
            // angle is used.
            direction = new Vector3(direction.x, 0, direction.z);
            float targetRotY = Vector3.Angle(direction, Vector3.forward) * Mathf.Sign(Vector3.Dot(direction, Vector3.right));
            targetRotY = Mathf.SmoothDampAngle(character.eulerAngles.y, targetRotY, ref yVelocity, 180 / state.turnSpeed);
            character.eulerAngles = new Vector3(character.eulerAngles.x, targetRotY, character.eulerAngles.z);

            angle = Vector3.Angle(direction, character.forward);
        }
        else
        {
            return 0;
        }
        return angle;
    }
    /// <summary>
    /// Keeps turning toward the direction stored at swing start rather than the target's current
    /// position, under the same off-screen and cannot-turn guards as FacingTarget.
    /// </summary>
    void TurnOnAtkProcess()
    {
        if (!state.IsOnScren)
        {
            return;
        }
        if (state.movSpd == 0 && !state.IsCanTurn)
        {
            return;
        }
        float targetRotY = Vector3.Angle(direction, Vector3.forward) * Mathf.Sign(Vector3.Dot(direction, Vector3.right));
        targetRotY = Mathf.SmoothDampAngle(character.eulerAngles.y, targetRotY, ref yVelocity, 180 / state.turnSpeed);
        character.eulerAngles = new Vector3(character.eulerAngles.x, targetRotY, character.eulerAngles.z);
    }
    /// <summary>
    /// Approach phase. Out of range it chases or stops; in range it faces the target and, once the
    /// cooldown has passed and the target is still valid, fires begin events on both sides, picks
    /// an animation and sound, and switches to the swing phase. A unit that cannot attack or has no
    /// target is stopped.
    /// </summary>
    void CloseTargetProcess()
    {
        if (UnitCanAttack())
        {
            if (state.target)
            {
                // Ground-plane gap after subtracting the target's radius and this unit's range:
                // distance 5, radius 1 and range 3 give 1, so the unit keeps chasing; 0 or less
                // counts as in range.
                float dis = DataCount.DistanceAxisXZ(state.target.transform.position, character.position)
                    - state.targetstate.radius - state.damRangeData;
                closeProcess = true;
                if (dis > 0)
                {
                    rotProcess = false;
                    state.IsAttacking = false;
                    if (UnitCanMove())
                    {
                        // Computer units re-path only when trace exceeds DATA_PRECSION, that is
                        // once every DATA_PRECSION+1 ticks; other units re-path every tick.
                        if (state.ctrlType == CtrlType.computer)
                        {
                            trace++; if (trace > Data.DATA_PRECSION)
                            {
                                MoveTraceTarget(); trace = 0;
                            }
                        }
                        else
                        {
                            MoveTraceTarget();
                        }
                    }
                    else
                    {
                        state.monoCtrl.Stop();
                    }
                }
                else
                {
                    // closeProcess was just set, so on every in-range tick the path is cleared and
                    // the unit turns; if more than atkAngle remains, it turns once more and waits
                    // for a later tick.
                    if (closeProcess)
                    {
                        if (state.IsMove)
                        {
                            state.IsMove = false;
                        }
                        Unit.ResetAgentPath(character.gameObject);
                        closeProcess = false;
                        float angle = FacingTarget();
                        if (angle > atkAngle)
                        {
                            rotProcess = true;
                            FacingTarget();
                            return;
                        }
                    }
                    // rotProcess holds the swing back until the remaining angle is within
                    // atkAngle.
                    if (rotProcess)
                    {
                        float angle2 = FacingTarget();
                        if (angle2 > atkAngle)
                        {
                            return;
                        }
                    }
                    // Cooldown: a swing starts only once atkSpdData seconds have passed since the
                    // last one started.
                    if (Time.time > attackTime + state.atkSpdData)
                    {
                        // atkProcess is always false here, since FixedUpdate calls this only in
                        // the approach phase, so the animator speed is refreshed before each
                        // swing.
                        if (!atkProcess)
                        {
                            UpdateAnimatorAtkSpd();
                        }
                        // IsRsAniSpd is a one-shot request to refresh animator speed and is
                        // cleared once served.
                        if (state.IsRsAniSpd)
                        {
                            state.IsRsAniSpd = false;
                            UpdateAnimatorAtkSpd();
                        }
                        State targetState = state.target.GetComponent<State>();
                        // The target is re-validated before events fire; if it is no longer valid,
                        // another is sought and this swing is skipped.
                        if (!CanTraceTarget())
                        {
                            TargetIsMiss();
                            return;
                        }
                        // The target's begin-attacked events fire first with this unit recorded as
                        // attacker, then this unit's own begin-attack events with the target
                        // recorded.
                        if (targetState.triggerCtrl.atkedBeginEvent.Length != 0)
                        {
                            targetState.triggerCtrl.attacker = character.gameObject;
                            targetState.triggerCtrl.TriggerMethod(targetState.triggerCtrl.atkedBeginEvent);
                        }
                        if (triggerCtrl.atkBeginEvent.Length != 0)
                        {
                            triggerCtrl.attacked = state.target;
                            triggerCtrl.TriggerMethod(triggerCtrl.atkBeginEvent);
                        }
                        state.IsAttacking = true;
                        // Random.Range on integers excludes the upper bound, giving 0 to 98;
                        // values 51 to 98, 48 of 99, pick attack1, and the other 51 pick attack2.
                        int rand = Random.Range(0, 99);
                        if (rand > 50)
                        {
                            atkIndex = 0;
                            UnitOrder.PlayAnimator(state, "attack1", state.atkSpd);
                            if (attackClip1)
                            {
                                lastClip = attackClip1;
                            }
                            else
                            {
                                lastClip = atkDefault;
                            }
                        }
                        else
                        {
                            atkIndex = 1;
                            UnitOrder.PlayAnimator(state, "attack2", state.atkSpd);
                            if (attackClip2)
                            {
                                lastClip = attackClip2;
                            }
                            else
                            {
                                lastClip = atkDefault;
                            }
                        }
                        // Enter the swing phase with damage pending; the direction captured here
                        // guides turning until the swing ends.
                        atkProcess = true;
                        damProcess = false;
                        attackTime = Time.time;
                        direction = state.target.transform.position - character.position;
                        direction.Normalize();
                        direction = new Vector3(direction.x, 0, direction.z);
                    }
                }
            }
            else
            {
                state.monoCtrl.Stop();
            }
        }
        else
        {
            state.monoCtrl.Stop();
        }
    }
    /// <summary>
    /// Sets playback so the current animator state lasts 1/atkSpd seconds: speed is atkSpd times
    /// the clip length, so a 2 s clip with atkSpd 0.5 plays at speed 1 and lasts 2 s. Nothing
    /// happens without an armature or Animator.
    /// </summary>
    void UpdateAnimatorAtkSpd()
    {
        if (state.armature)
        {
            Animator ani = state.armature.GetComponent<Animator>();
            if (ani)
            {
                ani.speed = state.atkSpd * ani.GetCurrentAnimatorStateInfo(0).length;
            }
        }
    }
    /// <summary>
    /// Records the target position, drops an invalid target, and issues a move only when the unit
    /// is not already moving. Computer units get AttackMoveToUnit with the listed action names;
    /// player units, and any unit when isForce is set, ask MoveSupport with this class name and
    /// stop if it refuses. Other control types issue no move unless forced.
    /// </summary>
    void MoveTraceTarget()
    {
        state.targetLoc = state.target.transform.position;
        if (!CanTraceTarget())
        {
            TargetIsMiss(); return;
        }
        if (!state.IsMove)
        {
            if (!isForce)
            {
                switch (ctrlType)
                {
                    case CtrlType.computer:
                        string[] actArray = { "AI_Attack",
                                              "AI_MoveAttack",
                                              "AI_Move"};
                        state.monoCtrl.AttackMoveToUnit(actArray);
                        break;
                    case CtrlType.player:
                        if (!state.monoCtrl.MoveSupport(this.GetType().Name, true))
                        {
                            state.monoCtrl.Stop();
                        }
                        break;
                }
            }
            else
            {
                if (!state.monoCtrl.MoveSupport(this.GetType().Name, true))
                {
                    state.monoCtrl.Stop();
                }
            }
        }
    }
    /// <summary>
    /// Swing phase, split by damProcess. Before damage lands it keeps turning and, at damPoint
    /// times atkSpdData after the swing began (damPoint 0.4 and atkSpdData 1.5 give 0.6 s), checks
    /// the unit, target and range, then deals damage. Afterward it waits out the full cooldown
    /// before returning to approach.
    /// </summary>
    void AttackTargetProcess()
    {
        if (state.IsRsAniSpd)
        {
            state.IsRsAniSpd = false;
            UpdateAnimatorAtkSpd();
        }
        if (!damProcess)
        {
            TurnOnAtkProcess();
            if (Time.time >= attackTime + state.damPoint * state.atkSpdData)
            {
                if (!UnitCanAttack())
                {
                    state.monoCtrl.Stop();
                    return;
                }
                if (!CanTraceTarget())
                {
                    TargetIsMiss();
                    return;
                }
                // Here distance is measured in 3D, and the limit adds the buffer, converted by
                // Data.YardToRange, to the attack range, so a target that steps slightly away is
                // still hit.
                float dis = Vector3.Distance(state.target.transform.position, character.position)
                  - state.targetstate.radius;
                // Out of range: the swing ends without damage and the approach phase resumes;
                // attackTime is kept, so the next swing still waits for the cooldown.
                if (dis > state.damRangeData + Data.YardToRange(state.buffer))
                {
                    atkProcess = false;
                    return;
                }
                // Damage is marked dealt before rolling so this branch runs once per swing;
                // damageState must be reset to normal before AttackDamage, which only moves it to
                // miss or knock.
                damProcess = true;
                damageState = DamageState.normal;
                State targetState = state.target.GetComponent<State>();
                float damValue = AttackDamage(targetState);
                // Off screen no missile is spawned and damage lands at once, even for ranged
                // units; on screen, melee units hit directly and ranged units fire a missile.
                if (state.IsOnScren)
                {
                    if (!state.isRemote)
                    {
                        if (damageState != DamageState.miss)
                        {
                            DamageTarget(targetState, damValue, character.gameObject);
                        }
                        return;
                    }
                    // A custom missile spawns at a model-dependent point; otherwise missileDefault
                    // spawns at the damage point with the target's rotation.
                    if (state.missileCustom)
                    {
                        GameObject customObj = SwapnCustomMissile();

                        customObj.transform.parent = Data.levelBase;
                        Missile customMissile = customObj.GetComponent<Missile>();
                        // A missed shot still flies but is muted; the damage value and isForce
                        // travel with the missile, which is given attacker, target, attack type
                        // and damage state.
                        if (damageState == DamageState.miss)
                        {
                            customMissile.isMute = true;
                        }
                        customMissile.damValue = damValue;
                        customMissile.isForce = isForce;
                        customObj.AddComponent<MissileFly>();
                        customObj.AddComponent<MeshRenderer>();
                        MissileEffect(customObj);
                        customMissile.AttackUnitMissile(character.gameObject, state.target, state.attackType, damageState);
                    }
                    else
                    {
                        GameObject defaultObj = (GameObject)GameObject.Instantiate(state.missileDefault, state.damagePoint.position,
                                               state.target.transform.rotation);

                        defaultObj.transform.parent = Data.levelBase;
                        Missile defaultMissile = defaultObj.GetComponent<Missile>();

                        if (damageState == DamageState.miss)
                        {
                            defaultMissile.isMute = true;
                        }

                        defaultMissile.damValue = damValue;
                        defaultMissile.isForce = isForce;
                        defaultObj.AddComponent<MissileFly>();
                        defaultObj.AddComponent<MeshRenderer>();

                        MissileEffect(defaultObj);
                        defaultMissile.AttackUnitMissile(character.gameObject, state.target, state.attackType, damageState);
                    }
                }
                else
                {
                    if (damageState != DamageState.miss)
                    {
                        DamageTarget(targetState, damValue, character.gameObject);
                    }
                }
            }
        }
        else
        {
            // After the full cooldown the swing ends; a lost target is replaced or the unit
            // stopped, and the flags are cleared in either case.
            if (Time.time >= attackTime + state.atkSpdData)
            {
                if (!UnitCanAttack())
                {
                    state.monoCtrl.Stop();
                    return;
                }
                if (!CanTraceTarget())
                {
                    TargetIsMiss();
                }
                atkProcess = false;
                rotProcess = false;
            }
        }
    }
    /// <summary>
    /// Adds a component by type name for each entry in state.missileEffect; names of three
    /// characters or fewer are skipped.
    /// </summary>
    void MissileEffect(GameObject missile)
    {
        if (state.missileEffect.Length != 0)
        {
            foreach (string scriptName in state.missileEffect)
            {
                if (scriptName.Length > 3)
                {
                    missile.AddComponent(scriptName);
                }
            }
        }
    }
    /// <summary>
    /// Plays lastClip at the damage point when the unit is on screen, attack sounds are on and the
    /// audio manager allows that clip name. A template is loaded from Resources "unit/atkAudio"
    /// once and parented to the damage point; each sound is a clone of it with an AudioTimer added,
    /// and the unit under player control gets priority 255.
    /// </summary>
    void PlayAudio()
    {
        if (state.IsOnScren && Data.isAtkSound)
        {
            if (Data.audioManage.IsCanPlay(lastClip.name))
            {
                if (!audioSource)
                {
                    audioSource = (GameObject)GameObject.Instantiate(Resources.Load("unit/atkAudio"),
                           state.damagePoint.position, Quaternion.identity);
                    audioSource.name = "atkAudio";
                    audioSource.transform.parent = state.damagePoint;
                }
                GameObject atkAudio = (GameObject)GameObject.Instantiate(audioSource,
                    state.damagePoint.position, Quaternion.identity);
                atkAudio.AddComponent<AudioTimer>();
                atkAudio.transform.parent = state.damagePoint;
                AudioSource atkSource = atkAudio.GetComponent<AudioSource>();
                if (state.gameObject == Data.ctrlTarget)
                {
                    atkSource.priority = 255;
                }
                atkSource.clip = lastClip;
                atkSource.volume = Data.atkSoundSize;
                atkSource.Play();
            }
        }
    }
    /// <summary>
    /// Spawns the custom missile at a point that depends on the model. Humanoid and generic-human
    /// models use the damage point, or missileInfo.misPoint when isPoint is set, raised by offSet_Y
    /// and with the target's rotation. Generic fix and puppet models with missile points use the
    /// single point or the one at atkIndex, with that point's rotation, else the raised damage
    /// point; unaction models use the raised damage point. Any other case returns null.
    /// </summary>
    GameObject SwapnCustomMissile()
    {
        GameObject customObj = null;
        switch (state.modelType)
        {
            case ModelType.humanoid:
                if (!state.missileInfo.isPoint)
                {
                    //根据射击点设定偏移
                    customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                    state.damagePoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0), state.target.transform.rotation);
                }
                else
                {
                    customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                    state.missileInfo.misPoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0), state.target.transform.rotation);
                }
                break;
            case ModelType.generic:
                switch (state.partsBone.generType)
                {
                    case GenerType.fix:
                        if (state.partsBone.missilePoint.Length > 0)
                        {
                            if (state.partsBone.missilePoint.Length == 1)
                            {
                                customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                                state.missilePoint[0].position, state.missilePoint[0].rotation);
                            }
                            else
                            {
                                customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                               state.missilePoint[atkIndex].position, state.missilePoint[atkIndex].rotation);
                            }
                        }
                        else
                        {
                            customObj = (GameObject)GameObject.Instantiate(state.missileCustom, state.damagePoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0),
                                state.target.transform.rotation);
                        }
                        break;
                    case GenerType.human:
                        if (!state.missileInfo.isPoint)
                        {
                            //根据射击点设定偏移
                            customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                            state.damagePoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0), state.target.transform.rotation);
                        }
                        else
                        {
                            customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                            state.missileInfo.misPoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0), state.target.transform.rotation);
                        }
                        break;
                    case GenerType.puppet:
                        if (state.partsBone.missilePoint.Length > 0)
                        {
                            if (state.partsBone.missilePoint.Length == 1)
                            {
                                customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                                state.missilePoint[0].position, state.missilePoint[0].rotation);
                            }
                            else
                            {
                                customObj = (GameObject)GameObject.Instantiate(state.missileCustom,
                               state.missilePoint[atkIndex].position, state.missilePoint[atkIndex].rotation);
                            }
                        }
                        else
                        {
                            customObj = (GameObject)GameObject.Instantiate(state.missileCustom, state.damagePoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0),
                                state.target.transform.rotation);
                        }
                        break;
                }
                break;
            case ModelType.unaction:
                customObj = (GameObject)GameObject.Instantiate(state.missileCustom, state.damagePoint.position + new Vector3(0, state.missileInfo.offSet_Y, 0),
                    state.target.transform.rotation);
                break;
        }
        return customObj;
    }
    /// <summary>
    /// Rolls damage and records the outcome in damageState, which the caller reads afterward. A
    /// dead target gets 0. The roll runs from atk+diceNum to atk+diceNum*diceSides: atk 10, diceNum
    /// 2 and diceSides 6 give 12 to 22. The attacker's atkMiss and then the target's miss are
    /// percent chances against a 0 to 98 roll, so atkMiss 30 misses on 30 of 99 values; a miss
    /// still returns the roll. Otherwise spell events fire, and the knock chance scales damage by
    /// knoPower percent, so 150 gives 1.5 times.
    /// </summary>
    public float AttackDamage(State targetState)
    {
        if (targetState.IsDead)
        {
            return 0;
        }
        atkData = Random.Range(state.atk + state.diceNum, state.atk + state.diceNum * state.diceSides);//Random.Range dice
        if (state.atkMiss > 0 && state.atkMiss > Random.Range(0, 99))
        {
            damageState = DamageState.miss;
            if (state.IsOnScren)
            {
                Data.CreateFloat3DText(Data.atkMiss, state.damagePoint.position,
                                    new Vector3(0, 8, -3), Color.red, 0.3f, this.transform.position.y);
            }
            return atkData;
        }
        if (damageState != DamageState.miss)
        {
            if (targetState.miss > 0 && targetState.miss > Random.Range(0, 99))
            {
                damageState = DamageState.miss;
                if (state.IsOnScren)
                {
                    Data.CreateFloat3DText(Data.miss, state.damagePoint.position,
                        new Vector3(0, 8, -3), Color.red, 0.3f, this.transform.position.y);
                }
                return atkData;
            }
        }
        if (triggerCtrl.atkSpellEvent.Length != 0)
        {
            // The spell events receive this component's own object as backuper, not the parent
            // character.
            triggerCtrl.backuper = gameObject;
            triggerCtrl.TriggerMethod(triggerCtrl.atkSpellEvent);
        }
        if (damageState != DamageState.miss)
        {
            if (state.knock > 0 && state.knock > Random.Range(0, 99))
            {
                damageState = DamageState.knock;
                atkData *= (state.knoPower * 0.01f);

                if (state.IsOnScren)
                {
                    // A knock shows the damage rounded down with "!" appended.
                    Data.CreateFloat3DText(Mathf.FloorToInt(atkData).ToString() + "!", state.damagePoint.position,
                  new Vector3(0, 8, -3), Color.red, 0.6f, this.transform.position.y);
                }
            }
        }
        return atkData;
    }
    /// <summary>
    /// Plays the hit sound, then passes attacker, damage and attack type to the victim's State.
    /// </summary>
    void DamageTarget(State victimState, float damValue, GameObject attacker)
    {
        PlayAudio();
        victimState.AttackDamage(attacker, damValue, state.attackType);
    }
    bool UnitCanAttack()
    {
        if (state.IsNoAtk || state.IsStunned || state.IsDead)
        {
            return false;
        }
        return true;
    }
    bool UnitCanMove()
    {
        // A speed of zero or less counts as unable to move, as does IsNoMove.
        if (state.IsNoMove || state.movSpd <= 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A target is valid only if present, with HP above 0, not dead, neither cloaked nor unrivaled,
    /// linked to this unit by UnitBase.IsLinkTransforms, and, while isRelation holds, not a friend.
    /// </summary>
    bool CanTraceTarget()
    {
        if (!state.target ||
            state.targetstate.HP <= 0 ||
            state.targetstate.IsCloaking ||
            state.targetstate.IsUnrivaled ||
            state.targetstate.IsDead ||
            !UnitBase.IsLinkTransforms(character, state.target.transform)
            )
        {
            return false;
        }
        if (isRelation)
        {
            if (IsFriendTerm())
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Only the friend relation counts; every other RelaType is attackable.
    /// </summary>
    bool IsFriendTerm()
    {
       RelaType relationship= UnitBuff.RelationState(state.playerId,state.targetstate.playerId);
        switch (relationship)
        {
            case RelaType.friend:
                return true;
        }
        return false;
    }
    /// <summary>
    /// Replaces a lost target with an enemy found within atkRange, or else stops. On success
    /// target, clickTarget and targetstate are all switched, the approach phase restarts, and
    /// attackTime is set one cooldown back so the next swing can start at once. With no enemy,
    /// computer units stop, player units hold if IsHold is set and stop otherwise, and other
    /// control types keep their current order.
    /// </summary>
    void TargetIsMiss()
    {
        Transform newTarget = (Unit.FindEnemyForAI(state, state.atkRange));
        if (newTarget)
        {
            state.target = newTarget.gameObject;
            state.clickTarget = newTarget.gameObject;
            state.targetstate = newTarget.GetComponent<State>();
            atkProcess = false;
            damProcess = true;
            attackTime = Time.time - state.atkSpdData;
            return;
        }
        switch (ctrlType)
        {
            case CtrlType.computer:
                state.monoCtrl.Stop();
                break;
            case CtrlType.player:
                if (!state.IsHold)
                {
                    state.monoCtrl.Stop();
                    break;
                }
                state.monoCtrl.Hold();
                break;
        }
    }
}
/// <summary>
/// Idle behaviour: the unit stands still and, at most every findingCD seconds, looks for the
/// closest enemy within damRange and orders an attack on it.
/// </summary>
public class AI_Hold : MonoBehaviour
{
    State state;
    Transform character;
    string[] stand;
    float[] standTime;
    int id;
    string speStand;
    float speStandTime;
    float storeFindingTime = .0f;
    float findingCD = 0.1f;

    void Initialization()
    {
        character = transform.parent;
        state = character.GetComponent<State>();
    }
    /// <summary>
    /// Initializes lazily on first enable, then marks the unit as holding, drops its target and
    /// path, and plays the stand animation.
    /// </summary>
    void OnEnable()
    {
        if (!state)
        {
            Initialization();
        }
        state.IsHold = true;
        state.target = null;
        Unit.ResetAgentPath(character);
        UnitOrder.PlayAnimator(state, "stand", state.atkSpd);
    }
    void FixedUpdate()
    {
        // Offline units return before the timestamp is updated; for others it advances before the
        // guard checks, so a blocked unit retries after the next interval.
        if (Time.time > storeFindingTime + findingCD)
        {
            if (state.ctrlType == CtrlType.offline)
            {
                return;
            }
            storeFindingTime = Time.time;
            if (!state.IsSearch)
            {
                return;
            }
            if (!state.IsActive)
            {
                return;
            }
            if (state.IsStunned)
            {
                return;
            }
            if (state.IsCloaking)
            {
                return;
            }
            if (state.IsNoAtk)
            {
                return;
            }
            // Searching happens only without a target; AttackUnit hands the found enemy to the
            // unit's controller.
            if (state.target == null)
            {
                GameObject newTarget = Unit.FindClosestEnemyInRange(character, state.damRange);
                if (newTarget != null)
                {
                    state.monoCtrl.AttackUnit(newTarget);
                }
            }
        }
    }
}
