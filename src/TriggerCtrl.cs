using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A unit's event hub. Scripts on the same object register a name in one of the event lists with
/// AddEventString; TriggerMethod then calls the method named name + "Trigger" on this object. The
/// GameObject slots and lastFloat/lastValid are set by the caller just before it fires, so the
/// handlers can read who took part.
/// </summary>
public class TriggerCtrl : MonoBehaviour
{
    #region 触发事件
    public string[] selectedEvent = new string[0];//被选中
    public string[] changedEvent = new string[0];//控制更换
    public string[] occupiedEvent = new string[0];//被占领
    public string[] deathEvent = new string[0];//死亡
    public string[] deathDamEvent = new string[0];//致死伤害
    public string[] damagedEvent = new string[0];//受到伤害
    public string[] killerEvent = new string[0];//击杀单位
    public string[] atkReadyEvent = new string[0];
    public string[] atkBeginEvent = new string[0];
    public string[] atkEndEvent = new string[0];
    public string[] atkSpellEvent = new string[0];
    public string[] atkKillEvent = new string[0];
    public string[] atkMissileArrive = new string[0];
    public string[] atkedBeginEvent = new string[0];//被攻击
    public string[] atkedDamagEvent = new string[0];
    public string[] lockTagetEvent = new string[0];//锁定目标
    public string[] spellSkillEvent = new string[0];//施放技能
    public string[] soulSkillEffect = new string[0];
    public string[] soulSkillDamage = new string[0];
    public string[] weaponSkillEffect = new string[0];
    public string[] spellToItem = new string[0];
    public string[] createSkill = new string[0];//物品生成
    public string[] pickUpItem = new string[0];
    public string[] pickUpWeapon = new string[0];
    public string[] pickUpPart = new string[0];
    public string[] dorpOutItem = new string[0];
    public string[] dorpOutWeapon = new string[0];
    public string[] buyGoods = new string[0];
    #endregion

    #region 事件参与者
    public GameObject attacker;//攻击者
    public GameObject attacked;//被攻击者
    public GameObject backuper;
    public GameObject deader;
    public GameObject deadDamager;
    public GameObject lockTaget;
    public GameObject spelled;
    public GameObject spellSkill;
    public GameObject arriveMissile;
    public GameObject itemManager;
    public GameObject itemManaged;
    public GameObject weaponManager;
    public GameObject weaponManaged;
    public GameObject partManager;
    public GameObject partManaged;
    public GameObject buyer;
    public GameObject buyedGoods;
    public GameObject other;
    /// <summary>
    /// The value in play (the damage of the hit); a handler may change it before the caller uses it.
    /// </summary>
    public float lastFloat;
    /// <summary>
    /// A handler sets this to false to cancel what the caller is about to do.
    /// </summary>
    public bool lastValid = true;
    #endregion

    /// <summary>
    /// A name already in the list is not added twice.
    /// </summary>
    public void AddEventString(ref string[] events, string addEvent)
    {
        if (System.Array.IndexOf(events, addEvent) != -1)
            return;

        List<string> list = events.ToList();
        list.Add(addEvent);
        events = list.ToArray();
        MissileEffect(addEvent, true);
    }

    public void RemoveEventString(ref string[] events, string removeEvent)
    {
        if (System.Array.IndexOf(events, removeEvent) == -1)
            return;

        List<string> list = events.ToList();
        list.Remove(removeEvent);
        events = list.ToArray();
        MissileEffect(removeEvent, false);
    }

    /// <summary>
    /// A unit's arrows carry what its hits carry: an event with a missile form (the component
    /// name + "Missile") keeps that form in the unit's State.missileEffect while it is registered.
    /// </summary>
    void MissileEffect(string name, bool add)
    {
        State state = GetComponentInParent<State>();
        if (!state || System.Type.GetType(name + "Missile") == null)
            return;

        List<string> list = state.missileEffect.ToList();
        list.Remove(name + "Missile");
        if (add)
            list.Add(name + "Missile");
        state.missileEffect = list.ToArray();
    }

    /// <summary>
    /// Each name calls its name + "Trigger" method here; a name with no receiver is ignored. A
    /// handler that adds or removes names changes the list for the next firing only.
    /// </summary>
    public void TriggerMethod(string[] events)
    {
        if (events.Length == 0) return;
        foreach (string event1 in events)
        {
            gameObject.SendMessage(event1 + "Trigger", SendMessageOptions.DontRequireReceiver);
            // other listens too: the shop hears its goods' createSkill.
            if (other)
            {
                other.SendMessage(event1 + "Trigger", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
