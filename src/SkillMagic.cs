/*
 * Keeps the effect objects a skill spawns on its caster and on its targets, in spellerEffect and
 * targetEffect. The Add methods spawn one effect per BuffEffect entry through Skill.EffectUnit and
 * append each one that is created. Removal destroys effects, tags them with EffectDelete, or
 * destroys only those of one target, and the Play methods toggle them. The arrays are replaced
 * rather than resized, so an older array reference does not see later changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitSpace;
using UnityEngine;

public class SkillMagic : MonoBehaviour
{
    public GameObject[] spellerEffect = new GameObject[] { };
    public GameObject[] targetEffect = new GameObject[] { };
    public bool isPoint;
    public Sprite sprite;
    public bool isShowIcon;
    public bool isDragIcon;
    public int onlyOneKey;
    public BuffEffect[] spellerMagic;
    public BuffEffect[] targetMagic;
    public int compressNum;

    /// <summary>
    /// Acts only for icons that are shown but not dragged. It copies the sprite from the source's
    /// parent SkillInfo unless the source's SpellDeploy asks for a two-headed icon.
    /// </summary>
    public void SkillMagicBase(GameObject source)
    {
        if (isShowIcon && !isDragIcon)
        {
            SpellDeploy spD = source.GetComponent<SpellDeploy>();
            if (spD && spD.isTwoIcon)
                return;
            SkillInfo skInfo = source.transform.parent.GetComponent<SkillInfo>();
            sprite = skInfo.sprite;
        }
    }

    /// <summary>
    /// Counts calls and leaves the array unchanged for the first seven. From the eighth call on,
    /// every call rebuilds the array without destroyed entries.
    /// </summary>
    void CompressArray(ref GameObject[] comArray)
    {
        compressNum++;
        if (compressNum < 8)
        {
            return;
        }
        List<GameObject> goList = new List<GameObject>();
        foreach (GameObject go in comArray)
        {
            if (go)
            {
                goList.Add(go);
            }
        }
        comArray = new GameObject[goList.Count];
        goList.CopyTo(comArray);
    }

    public GameObject[] GetBuffEffect()
    {
        // Returns a new combined array with speller effects first; for example, 2 and 3 entries
        // give 5, with target effects at indexes 2..4.
        GameObject[] buffEffect = new GameObject[spellerEffect.Length + targetEffect.Length];
        spellerEffect.CopyTo(buffEffect, 0);
        targetEffect.CopyTo(buffEffect, spellerEffect.Length);
        return buffEffect;
    }
    //使用者魔法
    public GameObject[] GetSpellerEffect()
    {
        return spellerEffect;
    }
    //目标魔法
    public GameObject[] GetTargetEffect()
    {
        return targetEffect;
    }

    //添加魔法
    public void AddSkillMagic(GameObject speller, GameObject target)
    {
        // The caster gets its effects only when it is its own target. Target effects are added
        // whenever targetMagic has entries.
        if (speller == target)
        {
            AddSpellerMagic(speller);
        }
        if (targetMagic.Length > 0)
        {
            AddTargetMagic(target);
        }
    }
    //使用者魔法
    public void AddSpellerMagic(GameObject speller)
    {
        //效果
        List<GameObject> spellerEffectList = new List<GameObject>();
        spellerEffectList = spellerEffect.ToList();

        foreach (BuffEffect buffb in spellerMagic)
        {
            // Non-point entries pass the isBone flag; point entries use the three-argument
            // overload.
            if (!buffb.isPoint)
            {
                GameObject goCre = Skill.EffectUnit(speller, buffb.effect, buffb.point, buffb.isBone);
                if (goCre)
                {
                    spellerEffectList.Add(goCre);
                }
            }
            else
            {
                GameObject goCre = Skill.EffectUnit(speller, buffb.effect, buffb.point);
                if (goCre)
                {
                    spellerEffectList.Add(goCre);
                }
            }
        }
        // Only effects that were actually created are appended to the existing ones.
        spellerEffect = new GameObject[spellerEffectList.Count];
        spellerEffectList.CopyTo(spellerEffect);
    }
    //目标魔法
    public void AddTargetMagic(GameObject target)
    {
        AddTargetMagic(target, false);
    }
    public void AddTargetMagic(GameObject target, bool isNoAudio)
    {
        //效果
        List<GameObject> targetEffectList = new List<GameObject>();
        targetEffectList = targetEffect.ToList();

        GameObject goCre = null;
        foreach (BuffEffect buft in targetMagic)
        {
            if (!buft.isPoint)
            {
                goCre = Skill.EffectUnit(target, buft.effect, buft.point, buft.isBone);
            }
            else
            {
                goCre = Skill.EffectUnit(target, buft.effect, buft.point);
            }
            if (goCre)
            {
                targetEffectList.Add(goCre);
                // isNoAudio silences a spawned effect by disabling its AudioSource.
                if (goCre.audio)
                {
                    goCre.audio.enabled = !isNoAudio;
                }
            }
        }
        targetEffect = new GameObject[targetEffectList.Count];
        targetEffectList.CopyTo(targetEffect);
    }
    //移除目标魔法
    public void RemoveTargetMagic(GameObject target)
    {
        foreach (GameObject go in targetEffect)
        {
            if (go)
            {
                MagicOwner mpt = go.GetComponent<MagicOwner>();
                // Each target effect is expected to carry a MagicOwner, and only the effects owned
                // by target are destroyed.
                if (mpt.owner == target)
                {
                    UnityEngine.Object.Destroy(go);
                    // The foreach keeps iterating the array it started on even when CompressArray
                    // swaps in a new one.
                    CompressArray(ref targetEffect);
                }
            }
        }
    }
    //移除使用者魔法
    public void RemoveSpellerMagic()
    {
        if (spellerEffect.Length == 0)
        {
            return;
        }
        foreach (GameObject go in spellerEffect)
        {
            Destroy(go);
        }
        spellerEffect = new GameObject[] { };
    }
    //异步移除魔法
    public void RemoveSkillMagic()
    {
        // Tags each live effect with EffectDelete instead of destroying it, then drops both arrays
        // at once.
        if (spellerEffect.Length > 0)
        {
            foreach (GameObject go in spellerEffect)
            {
                if (go)
                {
                    go.AddComponent<EffectDelete>();
                }
            }
            spellerEffect = new GameObject[] { };
        }
        if (targetEffect.Length > 0)
        {
            foreach (GameObject go in targetEffect)
            {
                if (go)
                {
                    go.AddComponent<EffectDelete>();
                }
            }
            targetEffect = new GameObject[] { };
        }
    }
    /// <summary>
    /// Destroys every live effect immediately and empties both arrays.
    /// </summary>
    public void DestroyAllMagic()
    {
        if (spellerEffect.Length > 0)
        {
            foreach (GameObject go in spellerEffect)
            {
                if (go)
                {
                    Destroy(go);
                }
            }
            spellerEffect = new GameObject[] { };
        }
        if (targetEffect.Length > 0)
        {
            foreach (GameObject go in targetEffect)
            {
                if (go)
                {
                    Destroy(go);
                }
            }
            targetEffect = new GameObject[] { };
        }
    }
    //激活目标魔法
    public void PlayTargetMagic(bool active)
    {
        // Toggles the objects without removing them from the array.
        foreach (GameObject go in targetEffect)
        {
            if (go)
            {
                go.SetActive(active);
            }
        }
    }
    //激活使用者魔法
    public void PlaySpellerMagic(bool active)
    {
        foreach (GameObject go in spellerEffect)
        {
            if (go)
            {
                go.SetActive(active);
            }
        }
    }
    public void PlaySkillMagic(bool active)
    {
        PlayTargetMagic(active);
        PlaySpellerMagic(active);
    }
}
