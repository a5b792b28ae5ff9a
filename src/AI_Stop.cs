/*
 * Handles a unit that has been told to stop. On enable it marks the shared State as stopped,
 * clears its target and path, and plays the stand animation. On each physics step while IsAidoing
 * is set, it looks for an enemy to attack at one interval and at a longer interval either sends a
 * player unit back toward birthLoc or counts a non-player unit toward sleep. The State is fetched
 * from the parent lazily in OnEnable, and IsStop is cleared again on disable.
 */
using UnityEngine;

public class AI_Stop : MonoBehaviour
{
    State state;
    Transform character;
    int sleepTime = 5;
    int curSleep;
    float findingCD;
    float returnCD;
    float returnTime;
    float findingTime;
    Animator anim;

    void Initialization()
    {
        // The intervals are drawn once per component, for example 0.4 s for searching and 2.2 s
        // for returning, so different units usually act at different moments.
        findingCD = Random.Range(0.3f, 0.5f);
        returnCD = Random.Range(1.0f, 3);
        character = transform.parent;
        state = character.GetComponent<State>();
    }
    void OnEnable()
    {
        if (!state)
            Initialization();

        state.IsStop = true;
        state.target = null;
        state.targetLoc = character.position;
        Unit.ResetAgentPath(state.agent);
        UnitOrder.PlayAnimator(state, "stand", 1);
        // Both timers start now, so the first search waits findingCD and the first return check
        // waits returnCD.
        returnTime = Time.time;
        findingTime = returnTime;
        // Re-enabling the component restarts the full sleep countdown.
        curSleep = sleepTime;
    }
    void OnDisable()
    {
        state.IsStop = false;
    }

    void FixedUpdate()
    {
        if (!state.IsAidoing)
            return;

        //刷新目标
        if ((Time.time > findingTime + findingCD) && UnitCanSearch())
            FindEnemy();

        if (Time.time > returnTime + returnCD)
        {
            if (!state.IsOutcast)
                MoveAttackBirth();
            else
            {
                // MoveAttackBirth resets returnTime itself, so this outcast branch has to reset it
                // here.
                returnTime = Time.time;
                ReadyToSleep();
            }
        }
    }
    //移至最近的出生点
    public void MoveAttackBirth()
    {
        returnTime = Time.time;
        // Within 50 yards of birthLoc (converted by Data.YardToRange) the unit counts toward sleep
        // instead of moving.
        if (Vector3.Distance(character.position, state.birthLoc) > Data.YardToRange(50.0f))
        {
            if (!UnitCanMove())
                return;

            // Only player units get a move order, and IsCanSleep refuses player units, so a
            // far-away unit of another control type neither moves nor sleeps.
            switch (state.ctrlType)
            {
                case UnitSpace.CtrlType.player:
                    {
                        if (!state.IsCloaking)
                            state.monoCtrl.MoveAttackToLoc(state.birthLoc);
                        else
                            state.monoCtrl.MoveToLoc(state.birthLoc);
                        break;
                    }
                default:
                    break;
            }
        }
        else
            ReadyToSleep();
    }
    //准备休眠
    public void ReadyToSleep()
    {
        if (!IsCanSleep())
            return;

        if (!state.IsSearch)
        {
            // ReadyToSleep runs about once per returnCD, so with sleepTime 5 and returnCD 2 s a
            // non-searching unit sleeps after five checks, roughly 10 s.
            curSleep--;
            //检测单位更延迟X秒后休眠
            if (curSleep == 0)
            {
                Unit.Sleep(state);
                // Disabling runs OnDisable, which clears IsStop.
                enabled = false;
            }
        }
        else
        {
            curSleep = sleepTime;
        }
    }
    //判断是否可以自动休眠
    private bool IsCanSleep()
    {
        // Player units and units flagged IsNoSleep never sleep.
        if (state.ctrlType == UnitSpace.CtrlType.player || state.IsNoSleep)
            return false;
        return true;
    }
    //检索目标
    private void FindEnemy()
    {
        findingTime = Time.time;
        // Units that cannot move search within damRange and mobile units within atkRange;
        // otherwise both branches act the same.
        if (state.IsNoMove || state.movSpd <= 0)
        {
            Transform enemy = Unit.FindEnemyForAI(state, state.damRange);
            if (enemy)
            {
                // The lock-target event fires before the attack order, and only when one is
                // configured.
                if (state.triggerCtrl.lockTagetEvent.Length != 0)
                {
                    state.triggerCtrl.lockTaget = enemy.gameObject;
                    state.triggerCtrl.TriggerMethod(state.triggerCtrl.lockTagetEvent);
                }
                state.monoCtrl.AttackUnit(enemy.gameObject);
            }
        }
        else
        {
            Transform enemy = Unit.FindEnemyForAI(state, state.atkRange);
            if (enemy)
            {
                if (state.triggerCtrl.lockTagetEvent.Length != 0)
                {
                    state.triggerCtrl.lockTaget = enemy.gameObject;
                    state.triggerCtrl.TriggerMethod(state.triggerCtrl.lockTagetEvent);
                }
                state.monoCtrl.AttackUnit(enemy.gameObject);
            }
        }
    }
    //判断是否搜索目标
    private bool UnitCanSearch()
    {
        if (state.IsNoAtk || !state.IsActive || !state.IsSearch || state.IsCloaking)
            return false;
        return true;
    }
    //判断是否可攻击
    private bool UnitCanAttack()
    {
        if (state.IsNoAtk || state.IsStunned || state.IsDead)
            return false;
        return true;
    }
    //判断是否可移动
    private bool UnitCanMove()
    {
        // MoveAttackBirth checks this before it issues any move order.
        if (state.IsNoMove || state.movSpd <= 0 || state.IsStunned || state.IsDead)
            return false;
        return true;
    }
}
