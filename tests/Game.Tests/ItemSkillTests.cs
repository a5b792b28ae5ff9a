using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The active skills items and weapons carry: a created hero takes the thing from the ground and
/// casts its skill through MonoCtrl and AI_Spell as the slot's tap does; an item's cast spends one of
/// its uses (spellToItem); a weapon's cast (weaponSkillEffect, which nothing in the game listens to)
/// strikes.
/// </summary>
[Collection("Host")]
public class ItemSkillTests : GameRun
{
    [Fact]
    public void APotionsSkillHealsItsHolderAndSpendsAUse()
    {
        State holder = CreateHero(0, 0);
        GameObject potion = Skill.ITEM_CREATE("0103", holder.transform.position);
        Host.Run(6);
        holder.monoCtrl.PickUpItem(potion);
        Host.Run(30);
        SkillInfo skill = potion.GetComponent<SkillInfo>();
        Assert.Same(skill, holder.itemOnGrid.skillInfos[0]);
        holder.IsHPRestore = false;
        holder.HPBase = 2000;
        holder.HP = 10;

        // Only itself to target: the cast starts at once.
        holder.monoCtrl.Spell(skill);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        // Level 0 of RegainHPOnce: 500 HP.
        Assert.Equal(510, holder.HP);
        Assert.True(skill.coolDelay.OnCoolDelay);
        Assert.Equal(1, skill.useTime);
    }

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
