/*
 * Holds the data for one projectile and resolves what happens when it hits. One of three setup
 * methods stores the source, the target unit or point and the kind in misType. MissileFly or
 * MissileMove on the same object read trackUnit, trackPoint and misSpd in their Start, so setup
 * must come before that first frame. On arrival they call MissileEffect, which deals attack damage
 * or sends the skill key to the skill object, ends the visual effect and destroys the projectile.
 * The event arrays hold message names that are dispatched with a "Trigger" suffix.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitSpace;
using System.Linq;
using System;

public class Missile:MonoBehaviour
{
    #region 和技能3-d相关
    public float damValue;
    public float range;
    public GameObject speller;
    public GameObject target;
    public GameObject spellTarget;

    public int playerId;

    public Transform trackUnit;
    public Vector3 trackPoint;
    public DamageState damageState;
    public DamageType damageType;
    public bool isForce;
    public bool isMute;
    #endregion
    #region 弹道类型
    private GameObject effect;
    private GameObject skill;
    private string misType;
    private string key;
    private Effect mono;
    private static Dictionary<string, int> ef;
    #endregion
    #region 子弹属性
    public string misName = "default";
    public float misSpd = 5;//子弹飞行速度
    public float misRate = 0.5f;//子弹飞行拱高比例
    public float[] extraData = new float[4];
    public GameObject[] spellTargets = new GameObject[0];
    #endregion
    #region 触发事件
    public string[] EndEffect = new string[0];//击中特效
    public string[] colEffect = new string[0];//技能碰撞事件
    public string[] atkEndEvent = new string[0];//攻击结束事件
    public string[] atkReadyEvent = new string[0];
    #endregion
    //导弹资源文件位置
    private string fileName = "model/missile";
    /// <summary>
    /// The visual effect is created only the first time the object becomes visible. If it never is,
    /// mono stays null and MissileEffect skips the effect calls.
    /// </summary>
    private void OnBecameVisible()
    {
        if (!effect)
        {
            UnityEngine.Object misef = Resources.Load(fileName + "/" + misName);
            // misName selects a prefab under model/missile, and any missing name falls back to the
            // default one.
            if (!misef)
                misef = Resources.Load(fileName + "/default");
            effect = (GameObject)Instantiate(misef, transform.position, transform.rotation);
            effect.transform.parent = transform;
            // The prefab must carry an Effect component, since isMute is set on it without a
            // check.
            mono = effect.GetComponent<Effect>();
            mono.isMute = isMute;
        }
    }
    private void ArriveEffect()
    {
        
    }

    public void AttackUnitMissile(GameObject atkSource, GameObject atkTarget, DamageType damType, DamageState damState)
    {
        speller = atkSource;
        target = atkTarget;
        damageType = damType;
        damageState = damState;
        // Both objects need a State component. The target's damagePoint becomes the transform that
        // the movement components follow.
        playerId = speller.GetComponent<State>().playerId;
        trackUnit = target.GetComponent<State>().damagePoint;
        misType = "attack";
    }
    public void SpellUnitMissile(GameObject speSource, GameObject speTarget, GameObject skillSource, string skillKey)
    {
        speller = speSource;
        target = speTarget;
        skill = skillSource;
        playerId = speller.GetComponent<State>().playerId;
        trackUnit = target.GetComponent<State>().damagePoint;
        key = skillKey;
        misType = "spellUnit";
    }
    public void SpellPointMissile(GameObject speSource, Vector3 spePoint, GameObject skillSource, string skillKey)
    {
        speller = speSource;
        trackPoint = spePoint;
        skill = skillSource;
        key = skillKey;
        playerId = speller.GetComponent<State>().playerId;
        misType = "spellPoint";
    }
    //击中时的判定
    public void MissileEffect()
    {
        switch (misType)
        {
            case "attack":
                // Nothing is dealt if the target is gone or the attack was marked as a miss.
                if (target && damageState != DamageState.miss)
                {
                    State state = target.GetComponent<State>();
                    // Without isForce, the speller must still exist and the target must not count
                    // as a friend of the playerId captured at launch. With isForce, the relation
                    // check is skipped.
                    if (!isForce)
                    {
                        if (speller && UnitBuff.RelationState(playerId, state) != RelaType.friend)
                        {
                            state.AttackDamageMissile(gameObject);
                            if(mono)mono.DeathOnTarget(target, trackUnit);
                        }
                    }
                    else
                    {
                        state.AttackDamageMissile(gameObject);
                        if (mono) mono.DeathOnTarget(target, trackUnit);
                    }
                }
                break;
            case "spellUnit":
                // The string "null" means there is no key. Otherwise the method named by key is
                // called on the skill object, with this projectile as its argument.
                if (key != "null")
                    skill.SendMessage(key, gameObject);
                if(target&&mono)mono.DeathOnTarget(target, trackUnit);
                break;
            case "spellPoint":
                if (key != "null")
                    skill.SendMessage(key, gameObject);
                if(mono)mono.DeathOnPoint(trackPoint);
                break;
        }
        // The projectile is destroyed in every case, including a misType that was never set.
        Destroy(gameObject);
    }
    //添加子弹命中触发消息  
    public void AddEventString(ref string[] events, string addEvent)
    {
        List<string> list = new List<string>();
        bool isHas = false;
        foreach (string ev in events)
            if (ev == addEvent)
                isHas = true;
        if (isHas) return;
        list = events.ToList();
        list.Add(addEvent);
        events = new string[list.Count];
        list.CopyTo(events);
    }
    public void TriggerMethod(string[] events)
    {
        if (events.Length == 0) return;
        foreach (string event1 in events)
        {
            // Each name gets "Trigger" appended, so "burn" calls burnTrigger on this object's
            // components. Missing receivers are ignored.
            gameObject.SendMessage(event1 + "Trigger", SendMessageOptions.DontRequireReceiver);
        }
    }
}
