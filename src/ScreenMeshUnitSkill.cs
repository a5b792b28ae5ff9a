/*
 * Inspector data: skills for the sibling ScreenMeshUnit's boss and regular units.
 */
using UnityEngine;

[RequireComponent(typeof(ScreenMeshUnit))]
public class ScreenMeshUnitSkill : MonoBehaviour {

  public bool isBossSkill;
  public UnitSpace.FightSkill bossSkill;
  public bool isUnitSkill;
  public UnitSpace.FightSkill[] fightSkill ;

}
