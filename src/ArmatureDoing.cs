/*
 * Builds a unit's visible parts and weapons over several frames, then shows them together. One of
 * the BaseData overloads must run before Start, which sizes the weapon arrays on the State's
 * PartsBone and starts WaitSomeFrame. That coroutine handles parts first, then weapons, creating
 * each with its renderer off, and a part that is skipped costs no frame. ShowPartRenderer then
 * turns every part and weapon renderer on, and the component destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnitSpace;

public class ArmatureDoing : MonoBehaviour {
	private PartsModel [] partsModel;
    private WeaponBone[] weaponBone;
    private int layer;
    private State state;
    private BoneInfo boneInfo;
	private PartsBone partsBone;
    void Start()
    {
        state = transform.GetComponent<State>();
    	layer = LayerMask.NameToLayer("surface");
		partsBone = state.partsBone;
		partsBone.weapons = new Transform [weaponBone.Length];
		partsBone.weaponPoints = new PartPoint [weaponBone.Length];
        StartCoroutine(WaitSomeFrame(partsModel.Length + weaponBone.Length));
    }

    private IEnumerator WaitSomeFrame(int frame)
    {
    	for (int i = 0; i < frame; i ++)
    	{
    		if (i < partsModel.Length)
    		{
				// partId comes from the State's partsModel; this component's partsModel only sets
				// how many steps are parts. A true result skips the yield.
				if (CreatePartModel(state.partsModel[i].partId, i, false))
				{
					continue;
				}
    		}else if (i < partsModel.Length + weaponBone.Length)
    		{
    			CreateWeaponModel(i - partsModel.Length, false);
    		}
    		yield return null;
    	}
    	ShowPartRenderer();
		Destroy(this);
    }
    void ShowPartRenderer()
    {
    	if (!partsBone)
        {
            return;
        }
		for (int i = 0; i < partsBone.parts.Length; i ++)
		{
			partsBone.parts[i].renderer.enabled = true;
		}
		for (int j = 0; j < partsBone.weapons.Length; j ++)
		{
			partsBone.weapons[j].renderer.enabled = true;
		}
    }
    /// <summary>
    /// Returns true when the unit's screen point lies outside the screen rectangle, and false when
    /// it is inside or on an edge.
    /// </summary>
    bool IsOnScreenBound()
    {
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(state.transform.position);
		if (screenPoint.x > Screen.width || screenPoint.x < 0 || screenPoint.y > Screen.height || screenPoint.y < 0)
		{
			return true;
		}
		return false;
    }
    
    bool CreatePartModel(int partId, int index, bool isShow)
    {
    	if (!partsBone)
        {
            return true;
        }
    	// The bone at this index gives the part slot: its BoneInfo.boneType value indexes parts,
    	// and a filled slot means nothing is made.
    	boneInfo = partsBone.bones[index].GetComponent<BoneInfo>();
    	int itemId = (int)boneInfo.boneType;
        if (partsBone.parts[itemId])
        {
        	return true;
        }
        GameObject portable = Data.modelManage.HumanoidModelPart(partId, itemId);
        GameObject model = (GameObject)GameObject.Instantiate(portable);
        // Hidden while isShow is false; ShowPartRenderer reveals everything at once.
        model.renderer.enabled = isShow;
        model.name = portable.name;
        model.layer = layer;
        model.SetActive(true);
        model.GetComponent<PartModel>().PartModelToParent(partsBone, itemId);
        return false;
    }

    void CreateWeaponModel(int index, bool isShow)
    {
    	if (!partsBone)
        {
            return;
        }
    	// Loaded from Resources at "model/weapon/" plus the model name, then placed at the
    	// WeaponInfo's stored local offset under the named effect point.
    	GameObject model = (GameObject)GameObject.Instantiate(Resources.Load("model/weapon/" + weaponBone[index].model));
    	WeaponInfo weaponInfo = model.GetComponent<WeaponInfo>();
        model.renderer.enabled = isShow;
        model.name = weaponBone[index].model;
        Transform bonePar = Unit.FindEffectPoint(state, weaponBone[index].bone, true);
        weaponInfo.parent = bonePar;
        model.transform.parent = bonePar;
        model.transform.localPosition = weaponInfo.boneLoc;
        model.transform.localEulerAngles = weaponInfo.boneRot;
        model.transform.localScale = weaponInfo.boneSca;
        // Only the first weapon sets the unit's missile info.
        if (index == 0)
        {
        	state.missileInfo = weaponInfo.cMissile;
        }
        // index is the position in the filtered weaponBone list, matching the arrays sized in
        // Start.
        partsBone.weapons[index] = model.transform;
        partsBone.weaponPoints[index] = new PartPoint();
        partsBone.weaponPoints[index].parent = bonePar;
        partsBone.weaponPoints[index].location = weaponInfo.boneLoc;
        partsBone.weaponPoints[index].rotation = weaponInfo.boneRot;
        partsBone.weaponPoints[index].scale = weaponInfo.boneSca;
    }

    public void BaseData(WeaponBone[] weapons)
    {
    	// Weapon-only units have zero parts, so the coroutine goes straight to weapons.
    	partsModel = new PartsModel[0];
    	weaponBone = WeaponBone(weapons);
    }

    public void BaseData(PartsModel [] parts, WeaponBone [] weapons)
    {
    	partsModel = parts;
        weaponBone = WeaponBone(weapons);
    }
    /// <summary>
    /// Drops entries whose bone is empty or the literal "null"; three entries with one "null" bone
    /// leave two, and weapon indices elsewhere refer to this shorter list.
    /// </summary>
    private WeaponBone [] WeaponBone (WeaponBone [] data)
    {
        List<WeaponBone> buffs = new List<WeaponBone>();
        foreach (WeaponBone weapon in data)
        {
            if (weapon.bone == "null" || weapon.bone.Length == 0)
            {
                continue;
            }
            buffs.Add (weapon);
        }
        WeaponBone [] wd = new WeaponBone [buffs.Count];
        buffs.CopyTo(wd);
        return wd;
    }
}
