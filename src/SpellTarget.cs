/*
 * Holds a skill's damage type, spell type, and 2 unit-type and 5 relation flags for allowed
 * targets.
 */
using UnityEngine;
using UnitSpace;

public class SpellTarget : MonoBehaviour
{
    //类型
    public DamageType damageType;
    //攻击类型
    public SpellType spellType = SpellType.none;
    //允许目标类型
    public bool[] unitType = new bool[2];
    //允许目标关系
    public bool[] relaType = new bool[5];
}
