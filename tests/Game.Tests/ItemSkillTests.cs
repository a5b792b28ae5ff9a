using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The active skill a weapon carries: a created hero takes the weapon from the ground and casts its
/// skill through MonoCtrl and AI_Spell as the slot's tap does; the cast (weaponSkillEffect, which
/// nothing in the game listens to) strikes.
/// </summary>
[Collection("Host")]
public class ItemSkillTests : GameRun
{
    [Fact]
    public void AWeaponsSkillStrikesTheTarget()
    {
        State holder = CreateHero(0, 0);
        State enemy = Beside(holder, 2);
        GameObject weapon = Skill.WEAPON_CREATE("0902", holder.transform.position);
        Host.Run(6);
        holder.monoCtrl.PickUpWeapon(weapon);
        Host.Run(30);
        SkillInfo skill = weapon.GetComponent<SkillInfo>();
        Assert.Same(skill, holder.weaponOnGrid.skillInfos[0]);

        // What the targeting UI does once a target is picked.
        float hp = enemy.HP;
        skill.spellTarget = enemy.gameObject;
        holder.monoCtrl.SpellEffect(skill);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        // FireBall's level 0: 75 magic damage, a little of it resisted.
        Assert.InRange(hp - enemy.HP, 70f, 75f);
        Assert.True(skill.coolDelay.OnCoolDelay);
    }
}
