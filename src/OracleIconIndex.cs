/*
 * Chooses which sheet cell and texture a skill model's oracle image shows. Start reads the
 * parent's SkillInfo. When adds has more than four entries, it takes the first EquipDesign and,
 * for active or passive types, looks up an EquipOracle by enum name and level. OracleImage calls
 * OracleImageBase to copy that index and, when needed, to swap its texture.
 */
using UnityEngine;
using UnitSpace;

public class OracleIconIndex:MonoBehaviour
{
    //仅被技能模型使用
    private int index;
    /// <summary>
    /// The default instance gives OracleImageBase an object to read even when Start finds no
    /// design.
    /// </summary>
    private EquipOracle equipOracle = new EquipOracle();
    void Start()
    {
        // index is set only here, so an OracleImageBase call that runs before this Start hands
        // over 0.
        if (transform.parent)
        {
            index = 0;
            SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
            if (skill.adds.Length > 4)
            {
                EquipDesign design = Skill.SkillAddsToEquip(skill.adds)[0];
                if (design.type != EquipType.none)
                {
                    switch (design.type)
                    {
                        case EquipType.active:
                            string skillName = ((EquipActive)design.index).ToString();
                            equipOracle = Data.equipOracle.EquipOracleIndex(skillName, design.level);
                            // iconIndex is indexed by level, so the level must lie within that
                            // array.
                            index = equipOracle.iconIndex[design.level];
                            break;
                        case EquipType.passive:
                            skillName = ((EquipPassive)design.index).ToString();
                            equipOracle = Data.equipOracle.EquipOracleIndex(skillName, design.level);
                            index = equipOracle.iconIndex[design.level];
                            break;
                    }
                }
            }
        }
    }
    public void OracleImageBase(OracleImage mono)
    {
        mono.index = index;
        MeshRenderer portalMat = mono.GetComponent<MeshRenderer>();
        // The renderer needs a main texture. The material is rebuilt only when the named icon
        // differs from the texture already shown.
        if (equipOracle.imageName.Length > 0 && equipOracle.imageName != portalMat.material.mainTexture.name)
        {
            Material material = new Material(portalMat.material.shader);
            material.shader = portalMat.material.shader;
            material.mainTexture = (Texture)Resources.Load("itemIcon/"+equipOracle.imageName);
            portalMat.material = material;
        }
    }
}
