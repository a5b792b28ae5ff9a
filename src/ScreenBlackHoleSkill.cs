/*
 * Per-hole skill list whose entries line up with ScreenBlackHole.unitFight by index; it is used
 * only when isUnitSkill is set.
 */
using UnityEngine;

[RequireComponent(typeof(ScreenBlackHole))]
public class ScreenBlackHoleSkill : MonoBehaviour
{
    //绑定技能
    public bool isUnitSkill;
    public UnitSpace.FightSkill[] fightSkill;
}
