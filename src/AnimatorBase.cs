/*
 * Sets up rigged models so parts, anchors and weapons can be attached to skeleton bones by
 * recorded offsets. AnimatorBones indexes a humanoid skeleton's PartType-named bones into a
 * 14-slot array on its PartsBone and gives those bones, the hands and the weapon bones "@" anchor
 * children. ModelBaseData and ModelsBaseData pass role models to AnimatorModels, which reads that
 * array from the PartsBone on animator, so AnimatorBones must already have run on that skeleton.
 * AnimatorPuppet instead builds a free-form skeleton with PuppetBones on a clone of the pet and
 * attaches parts and weapons from a copy of the puppet model. Skeleton and model roots are set to
 * scale 10.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using UnitSpace;

public class AnimatorBase : MonoBehaviour {

    /// <summary>
    /// Skeleton whose parts and weapons CloseReneder hides.
    /// </summary>
    public PartsBone	partsBone;
    public Transform    animator;
    /// <summary>
    /// Filled by AnimatorBones: slot n holds the bone whose PartType value is n, and slots with no
    /// matching bone stay null.
    /// </summary>
    public Transform [] 	bones;
    public bool isModels;
    private int count;
    /// <summary>
    /// Model root that ModelBaseData measures as one model and ModelsBaseData as a parent of
    /// several models.
    /// </summary>
    public Transform newModel;
    public Transform [] newParts;
    public Transform puppetModel;
    public Transform puppet;

    /// <summary>
    /// Records part offsets for newModel itself, whose direct children are its parts.
    /// </summary>
    public void ModelBaseData()
    {
        if (newModel.lossyScale != new Vector3(10,10,10))
        {
            newModel.localScale = new Vector3(10,10,10);
        }
        AnimatorModels(newModel);
    }

    /// <summary>
    /// Records part offsets for each child of newModel, treating each child as a separate role
    /// model whose own children are the parts.
    /// </summary>
    public void ModelsBaseData()
    {
        if (newModel.localScale != new Vector3(10,10,10))
        {
            newModel.localScale = new Vector3(10,10,10);
        }
        for (int i = 0; i < newModel.childCount; i++) {
            AnimatorModels(newModel.GetChild(i));
        }
    }

    public void AnimatorBones (Transform modelBone)
    {
        // The skeleton is reset to the origin at scale 10 before indexing, the same scale the
        // model methods use.
        modelBone.position = Vector3.zero;
        modelBone.localScale = new Vector3(10,10,10);
        PartsBone humanoidBone = modelBone.GetComponent<PartsBone>();
        if (!humanoidBone)
        {
            humanoidBone = modelBone.gameObject.AddComponent<PartsBone>();
        }

        // A fresh 14-slot array on each call; a PartType value of 14 or more would throw when
        // indexed below.
        bones = new Transform[14];
        Transform bonePar;
        // Snapshot of modelBone and its active descendants, taken before any anchor is added, so
        // anchors created below are not visited in this pass.
        Transform [] transforms = modelBone.GetComponentsInChildren<Transform>();
        List<Transform> armature = new List<Transform>();
        foreach(Transform thisTransform in transforms)
        {
            if(!thisTransform)
            {
                continue;
            }
            // partName is the name with only its first letter title-cased; it is used only in the
            // case-insensitive parse below and is replaced before naming the anchor.
            string partName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(thisTransform.name);
            partName = partName.Substring(0, 1) + thisTransform.name.Substring(1);

            // Only names that exactly match a PartType member (case-sensitive) become indexed
            // bones; the hand and weapon branches run only for names that do not.
            if (Enum.IsDefined(typeof(PartType), thisTransform.name))
            {
                // An existing BoneInfo is reused, so rerunning does not stack components.
                BoneInfo boneInfo = thisTransform.GetComponent<BoneInfo>();
                if (!boneInfo)
                {
                    boneInfo = thisTransform.gameObject.AddComponent<BoneInfo>();
                }
                boneInfo.boneType = (PartType)Enum.Parse(typeof(PartType), partName, true);
                bones[(int)boneInfo.boneType] = thisTransform;
                // The anchor name drops underscores: "upperarm_L" gives "@upperarmL". Find with a
                // plain name looks only at direct children, and an existing anchor is reused, so
                // reruns keep one per bone.
                partName = thisTransform.name.Replace("_", string.Empty);
                bonePar = thisTransform.Find ("@" + partName);
                if(!bonePar)
                {
                    GameObject affix = new GameObject("@" + partName);
                    affix.transform.parent = thisTransform;
                    affix.transform.localPosition = Vector3.zero;
                    affix.transform.localRotation = Quaternion.identity;
                    affix.transform.localScale = new Vector3 (1, 1, 1);
                    bonePar = affix.transform;
                }
                armature.Add (bonePar);

            }
            else if (thisTransform.name == "hand_R")
            {
                // Children are copied to a list first because DestroyImmediate removes them from
                // the hierarchy being iterated. Every child starting with "@" is removed and one
                // fresh "@handR" is made, so repeated runs leave a single anchor.
                List<Transform> destroyEffect = new List<Transform>();
                foreach(Transform effect in thisTransform)
                {
                    destroyEffect.Add (effect);
                }
                for(int k = 0; k < destroyEffect.Count; k ++)
                {
                    if(destroyEffect[k].name.IndexOf("@") == 0)
                    {
                        GameObject.DestroyImmediate(destroyEffect[k].gameObject);
                    }
                }

                GameObject effectPoint= new GameObject("@handR");
                effectPoint.transform.parent = thisTransform;
                effectPoint.transform.localPosition = Vector3.zero;
                effectPoint.transform.localRotation = Quaternion.identity;
                effectPoint.transform.localScale = new Vector3 (1, 1, 1);
                bonePar = effectPoint.transform;
                armature.Add (bonePar);
            }
            else if (thisTransform.name == "hand_L")
            {
                // Same rebuild as for hand_R, with the anchor named "@handL"; the weapon branches
                // below follow the same pattern.
                List<Transform> destroyEffect = new List<Transform>();
                foreach(Transform effect in thisTransform)
                {
                    destroyEffect.Add (effect);
                }
                for(int k = 0; k < destroyEffect.Count; k ++)
                {
                    if(destroyEffect[k].name.IndexOf("@") == 0)
                    {
                        GameObject.DestroyImmediate(destroyEffect[k].gameObject);
                    }
                }
                GameObject effectPoint= new GameObject("@handL");

                effectPoint.transform.parent = thisTransform;
                effectPoint.transform.localPosition = Vector3.zero;
                effectPoint.transform.localRotation = Quaternion.identity;
                effectPoint.transform.localScale = new Vector3 (1, 1, 1);
                bonePar = effectPoint.transform;
                armature.Add (bonePar);
            }
            else if (thisTransform.name == "weapon_R")
            {
                List<Transform> destroyEffect = new List<Transform>();
                foreach(Transform effect in thisTransform)
                {
                    destroyEffect.Add (effect);
                }
                for(int k = 0; k < destroyEffect.Count; k ++)
                {
                    if(destroyEffect[k].name.IndexOf("@") == 0)
                    {
                        GameObject.DestroyImmediate(destroyEffect[k].gameObject);
                    }
                }
                GameObject effectPoint= new GameObject("@weaponR");
                effectPoint.transform.parent = thisTransform;
                effectPoint.transform.localPosition = Vector3.zero;
                effectPoint.transform.localRotation = Quaternion.identity;
                effectPoint.transform.localScale = new Vector3 (1, 1, 1);
                bonePar = effectPoint.transform;
                armature.Add (bonePar);
            }
            else if (thisTransform.name == "weapon_L")
            {
                List<Transform> destroyEffect = new List<Transform>();
                foreach(Transform effect in thisTransform)
                {
                    destroyEffect.Add (effect);
                }
                for(int k = 0; k < destroyEffect.Count; k ++)
                {
                    if(destroyEffect[k].name.IndexOf("@") == 0)
                    {
                        GameObject.DestroyImmediate(destroyEffect[k].gameObject);
                    }
                }
                GameObject effectPoint= new GameObject("@weaponL");
                effectPoint.transform.parent = thisTransform;
                effectPoint.transform.localPosition = Vector3.zero;
                effectPoint.transform.localRotation = Quaternion.identity;
                effectPoint.transform.localScale = new Vector3 (1, 1, 1);
                bonePar = effectPoint.transform;
                armature.Add (bonePar);
            }
            // These arrays are reassigned on every pass; the last pass leaves bones plus one buff
            // anchor per indexed bone, hand and weapon, in visiting order.
            humanoidBone.bones = bones;
            humanoidBone.buffs = new Transform[armature.Count];
            armature.CopyTo(humanoidBone.buffs);

        }
        Debug.Log("ModelBone-Finish");
    }

    /// <summary>
    /// For each direct child of roleModel, records its pose relative to the matching skeleton bone,
    /// then puts the child back. Returns at once when animator is unset. Each child name must be a
    /// prefix, an underscore, then an exact PartType name, or Enum.Parse throws.
    /// </summary>
    private void AnimatorModels (Transform roleModel)
    {
        if (!animator)
        {
            return;
        }
        PartsBone humanoidBone = animator.GetComponent<PartsBone>();

        // The model is moved onto the skeleton's position while measuring and restored at the end.
        Vector3 modelPosition = roleModel.position;
        roleModel.position = animator.position;

        int count = roleModel.childCount;
        // Children are snapshotted because reparenting them below shifts the child indices.
        Transform[] models = new Transform[count];
        for(int i = 0; i < count; i++)
        {
            models[i] = roleModel.GetChild(i);
        }

        foreach(Transform model in models)
        {
            PartModel partModel = model.GetComponent<PartModel>();
            if (!partModel)
            {
                partModel = model.gameObject.AddComponent<PartModel>();
            }
            string ltPartName = model.name;
            int currentLt = ltPartName.IndexOf("_");
            // Cuts at the first underscore: "hero_upperarm_L" (length 15) gives IndexOf 4, so
            // Substring(5, 10) is "upperarm_L".
            string currentPartName = ltPartName.Substring(currentLt + 1, ltPartName.Length - currentLt - 1);
            partModel.partType = (PartType)Enum.Parse(typeof(PartType), currentPartName);
            // Upper arms are turned 25 degrees about Y (left minus, right plus) only while
            // measuring, so the recorded rotation includes the turn; lce restores the original
            // angle afterwards.
            Vector3 lce = model.localEulerAngles;
            if (partModel.partType == PartType.upperarm_L)
            {
                model.localEulerAngles -= Vector3.up * 25;
            }
            else if (partModel.partType == PartType.upperarm_R)
            {
                model.localEulerAngles += Vector3.up * 25;
            }
            // Parenting under the bone keeps the world pose, so the local values read next are the
            // part's offset from that bone.
            model.parent = humanoidBone.bones[(int)partModel.partType];

            // The offset is stored with parScale of one; the part then goes back under roleModel
            // with its original rotation.
            partModel.partPoint = new PartPoint();
            partModel.partPoint.parScale = Vector3.one;
            partModel.partPoint.location = model.localPosition;
            partModel.partPoint.rotation = model.localEulerAngles;
            partModel.partPoint.scale = model.localScale;

            model.parent = roleModel;
            model.localEulerAngles = lce;
        }
        roleModel.position = modelPosition;
        Debug.Log("AnimatorModels-Finish");
    }

    /// <summary>
    /// Builds a puppet skeleton from a new clone of pet and attaches copies of petModel's parts and
    /// weapons to it, storing each one's offset from its bone on the skeleton's PartsBone. petModel
    /// itself keeps its children.
    /// </summary>
    public void AnimatorPuppet(Transform pet, Transform petModel)
    {
        PartsBone humanoidBone = PuppetBones(pet);
        petModel.localScale = new Vector3(10, 10, 10);

        Vector3 modelPosition = petModel.position;
        petModel.position = pet.position;

        int count = petModel.childCount;
        Transform[] models = new Transform[count];
        for(int i = 0; i < count; i++)
        {
            models[i] = petModel.GetChild(i);
        }

        // The prefix comes from the first child: "wolf_head" gives IndexOf 4 and the prefix
        // "wolf_". A name with no underscore gives an empty prefix, and petModel needs at least
        // one child.
        string petName = petModel.GetChild(0).name;
        petName = petName.Substring(0,petName.IndexOf("_") + 1);
        Debug.Log (petName);
        // Parts and weapons are taken from this clone; whatever is left in it is destroyed at the
        // end.
        Transform effectPoint = ((GameObject)GameObject.Instantiate(petModel.gameObject)).transform;

        count = humanoidBone.bones.Length;
        List<Transform> parts = new List<Transform>();
        List<PartPoint> partPoints = new List<PartPoint>();
        for(int i = 0; i < count; i ++)
        {
            // With prefix "wolf_" and bone "head", this looks for a direct child "wolf_head".
            // Bones with no such child get no part, so parts and partPoints can be shorter than
            // bones but stay in bone order.
            Transform modelPart = effectPoint.Find(petName + humanoidBone.bones[i].name);
            if(modelPart)
            {
                parts.Add(modelPart);
                modelPart.parent = humanoidBone.bones[i];
                PartPoint partPoint = new PartPoint();
                partPoint.parent = humanoidBone.bones[i];
                partPoint.location = modelPart.localPosition;
                partPoint.rotation = modelPart.localEulerAngles;
                partPoint.scale = modelPart.localScale;
                partPoints.Add (partPoint);
            }
        }
        humanoidBone.parts = new Transform[parts.Count];
        parts.CopyTo(humanoidBone.parts);
        humanoidBone.partPoints = new PartPoint[partPoints.Count];
        partPoints.CopyTo(humanoidBone.partPoints);

        // Every child still in the clone after the parts moved out is treated as a weapon.
        count = effectPoint.childCount;
        humanoidBone.weapons = new Transform[count];
        humanoidBone.weaponPoints = new PartPoint[count];
        for (int i = 0; i < count; i ++)
        {
            humanoidBone.weapons[i] = effectPoint.GetChild(i);
        }
        for (int effectId = 0; effectId < humanoidBone.weapons.Length; effectId ++)
        {
            string effectType = humanoidBone.weapons[effectId].name;
            int star = effectType.IndexOf("_");
            int end = effectType.IndexOf(".");
            // "wolf_head.001" gives star 4 and end 9, so the bone name is "head". The name needs a
            // dot after the underscore, or Substring throws.
            effectType = effectType.Substring(star + 1, end - (star + 1));
            // The weapon goes under the bone with that name; with no match its weaponPoints entry
            // stays null, and if several bones share the name the last one wins.
            foreach(Transform bones in humanoidBone.bones)
            {
                if(bones.name == effectType)
                {
                    humanoidBone.weapons[effectId].parent = bones;
                    humanoidBone.weaponPoints[effectId] = new PartPoint();
                    humanoidBone.weaponPoints[effectId].parent = bones;
                    humanoidBone.weaponPoints[effectId].location = humanoidBone.weapons[effectId].localPosition;
                    humanoidBone.weaponPoints[effectId].rotation = humanoidBone.weapons[effectId].localEulerAngles;
                    humanoidBone.weaponPoints[effectId].scale = humanoidBone.weapons[effectId].localScale;
                }
            }
        }

        petModel.position = modelPosition;
        // Destroys the clone with anything not reparented; moved parts and weapons survive under
        // the skeleton.
        GameObject.DestroyImmediate(effectPoint.gameObject);
        Debug.Log("AnimatorFixPart-Finish");
    }

    /// <summary>
    /// Clones pet, tags the clone as a puppet and treats each remaining transform as a bone with
    /// its own "@" anchor. It skips "hipLow", "Armature", the clone root and any transform with a
    /// renderer. The bones and buffs arrays end up parallel: buffs[i] is the anchor of bones[i].
    /// </summary>
    public PartsBone PuppetBones(Transform pet)
    {
        Transform core = ((GameObject)GameObject.Instantiate(pet.gameObject)).transform;

        core.position = Vector3.zero;
        core.localScale = new Vector3(10, 10, 10);
        PartsBone corePoint = core.GetComponent<PartsBone>();
        if (!corePoint)
        {
            corePoint = core.gameObject.AddComponent<PartsBone>();
        }
        corePoint.generType = GenerType.puppet;

        Transform effectBone;
        Transform [] transforms = core.GetComponentsInChildren<Transform>();

        List<Transform> bones = new List<Transform>();
        List<Transform> buffs = new List<Transform>();

        foreach(Transform thisTransform in transforms)
        {
            if(thisTransform.name == "hipLow" || thisTransform.name == "Armature" || thisTransform.name == core.name || thisTransform.renderer)
            {
                continue;
            }

            bones.Add(thisTransform);

            // "leg_L" gives the anchor "@legL", which is reused if it already exists.
            string partName = thisTransform.name.Replace("_", string.Empty);
            effectBone = thisTransform.Find ("@" + partName);
            if(!effectBone)
            {
                GameObject affix = new GameObject("@" + partName);
                affix.transform.parent = thisTransform;
    			affix.transform.localPosition = Vector3.zero;
                affix.transform.localRotation = Quaternion.identity;
                affix.transform.localScale = new Vector3 (1, 1, 1);
                effectBone = affix.transform;
            }
            buffs.Add (effectBone);

        }
        corePoint.bones = new Transform[bones.Count];
        bones.CopyTo(corePoint.bones);
        corePoint.buffs = new Transform[buffs.Count];
        buffs.CopyTo(corePoint.buffs);

        return corePoint;
    }

    /// <summary>
    /// Hides every part and weapon of partsBone; both arrays must be filled, and each entry must
    /// have a renderer.
    /// </summary>
    public void CloseReneder()
    {
        foreach(Transform tr in partsBone.parts)
        {
            tr.renderer.enabled = false;
        }
        foreach (Transform tr in partsBone.weapons)
        {
            tr.renderer.enabled = false;
        }
    }
}
