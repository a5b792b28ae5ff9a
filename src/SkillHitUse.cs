/*
 * Drives a world pickup: while its renderer is on screen it shows a drop model and an effect, and
 * when the controlled unit touches it, a reward picked by index and sized by data is applied.
 * Visibility callbacks create and remove the visuals, and the trigger collider is only switched on
 * once the model has been spawned. After a pickup the collider is disabled and the object is left
 * to AutoDestroyTime, so the reward cannot be taken twice. Only the unit in Data.ctrlTarget that
 * has a soul core can collect it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnitSpace;

public class SkillHitUse : MonoBehaviour {

    /// <summary>
    /// The 25 reward keys; index selects one, so it must lie from 0 to 24. The first eight must
    /// match PropertyType member names because HitEffect parses them. Each key is also the model
    /// name, and for the stat boosts it is part of the magic name.
    /// </summary>
    string[] typeName = { 
                            "soul",
                            "force",
                            "agility",
                            "anger", 
                            "command", 
                            "intellect", 
                            "politics", 
                            "strategy",
                            "heroxp",
                            "gold", 
                            "hpfull",
                            "mpfull",
                            "apfull",
                            "restore",
                            "atk",
                            "atkSpd",
                            "def",
                            "movSpd",
                            "levelup",
                            "poolHP",
                            "poolHPUp",
                            "poolMP",
                            "poolMPUp",
                            "poolAP",
                            "poolAPUp",
    };
    /// <summary>
    /// Position in typeName of this pickup's reward.
    /// </summary>
    public int index;
    /// <summary>
    /// Reward amount, passed to the attribute, xp, gold and stat boost effects. The full-restore
    /// and pool cases ignore it, and levelup only shows it in the message while leveling by 1.
    /// </summary>
    public int data;

    GameObject model;
    GameObject effect;

    static Dictionary<string, int> ee;

	/// <summary>
	/// Spawns the visuals once per visible period; the model check keeps repeat calls from stacking
	/// copies.
	/// </summary>
	void OnBecameVisible () {
        if (!model) {
            // The drop model is parented here and told which hituse model to show and which
            // transform it follows.
            UnityEngine.Object obj = Resources.Load("model/manage/dorpAction");
            model = (GameObject)Instantiate(obj);
            model.name = "model";
            model.transform.parent = transform;
            model.transform.localPosition = Vector3.zero;
            ModelDorp md = model.GetComponent<ModelDorp>();
            md.path = "hituse";
            md.modelName = typeName[index];
            md.source = transform;

            effect = (GameObject)Instantiate(Resources.Load("model/manage/effect"));
            effect.transform.position = transform.position;
            // The effect is placed at the pickup but parented to the level root, so it does not
            // move with this transform.
            effect.transform.parent = Data.levelBase;
            effect.name = "effect";
            // The collider is enabled here, so a pickup that has never been on screen cannot be
            // triggered.
            gameObject.collider.enabled = true;
        }
	}

    /// <summary>
    /// Going off screen discards both visuals; the next OnBecameVisible rebuilds them because model
    /// is null again.
    /// </summary>
    void OnBecameInvisible() {
        DeleteModel();
        DeleteEffect();
    }

    void DeleteModel() {
        if (model) {
            Destroy(model);
            model = null;
        }
    }

    void DeleteEffect() {
        if (effect) {
            Destroy(effect);
            effect = null;
        }
    }

    /// <summary>
    /// Ignores every collider except the controlled unit's, and units without a soul core, since
    /// several rewards write into the core.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.gameObject != Data.ctrlTarget) {
            return;
        }

        State state = Data.ctrlTarget.GetComponent<State>();
        if (!state.soulCore) {
            return;
        }

        // Plays the model's death animation if it has one; the effect is removed at once while the
        // model is left for the delayed destroy.
        if (model) {
            ModelAnimation ma = model.GetComponent<ModelAnimation>();
            if(ma){
                ma.DeathPlay();
            }
        }

        DeleteEffect();
        HitEffect(state);

        // Disabling the collider before the delayed destroy stops a second trigger from granting
        // the reward again.
        GetComponent<SphereCollider>().enabled = false;
        gameObject.AddComponent<AutoDestroyTime>().deleteTime = 2f;
    }

    void HitEffect(State state) {

        // Localized reward name shown in the message text.
        string nameType = Data.meshManage.SkillHitUseInfo(typeName[index], index, typeName.Length);

        switch (typeName[index]) {
            case "soul":
                // Attribute rewards add data to the soul core property of the same name; the pipe
                // codes wrap the name and the +amount in color tags for UITextInfo.
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data+"|r");
                break;
            case "force":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "agility":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "anger":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "command":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "intellect":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "politics":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "strategy":
                state.soulCore.AddBookValue((PropertyType)Enum.Parse(typeof(PropertyType), typeName[index]), data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break; 
            case "heroxp":
                state.soulCore.RewardHeroXp(data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "gold":
                Unit.playerTeam.PlayerGoldData(state.playerId, data);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "hpfull":
                // HP is set straight to its max, while MP and AP below go through AddMP and AddAP
                // with the full max as the amount; each value is saved under the unit's prefabId.
                state.HP = state.HPBase + state.HPMagic;
                SaveMapUnit.SaveUnitHP(state.prefabId, state.HP);
                Skill.EffectUnit(Data.meshManage.firendTarget, "regainHPOnce", "chest");
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r");
                break;
            case "mpfull":
                state.AddMP(state.MPBase + state.MPMagic);
                SaveMapUnit.SaveUnitMP(state.prefabId, state.MP);
                Skill.EffectUnit(Data.meshManage.firendTarget, "regainMPOnce", "chest");
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r");
                break;
            case "apfull":
                state.AddAP(state.APBase + state.APMagic);
                SaveMapUnit.SaveUnitAP(state.prefabId, state.AP);
                Skill.EffectUnit(Data.meshManage.firendTarget, "regainAPOnce", "chest");
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r");
                break;
            case "restore":
                state.AddHP(state.HPBase + state.HPMagic);
                state.AddMP(state.MPBase + state.MPMagic);
                state.AddAP(state.APBase + state.APMagic);
                // Restore adds all three maxima and saves the whole state in one call.
                SaveMapUnit.SaveState(state);
                Skill.EffectUnit(Data.meshManage.firendTarget, "regainHPOnce", "chest");
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r");
                break;
            case "atk":
                // Stat boosts go through Skill.MAGIC_UNIT under the name hitUse plus the key, such
                // as hitUseatk, with data and 30 as the last two arguments.
                Skill.MAGIC_UNIT(state.gameObject, "hitUse" + typeName[index], data, 30f);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "atkSpd":
                Skill.MAGIC_UNIT(state.gameObject, "hitUse" + typeName[index], data, 30f);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "def":
                Skill.MAGIC_UNIT(state.gameObject, "hitUse" + typeName[index], data, 30f);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "movSpd":
                Skill.MAGIC_UNIT(state.gameObject, "hitUse" + typeName[index], data, 30f);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;

            case "levelup":
                // Raises the hero by exactly one level; data only appears in the message.
                state.soulCore.HeroLevelUp(state, 1);
                Data.meshManage.UITextInfo("|nffff00" + nameType + "|r|n00ff00+" + data + "|r");
                break;
            case "poolHP":
                UIPoolData poolHP = Data.meshManage.poolSlot.GetComponent<UIPoolData>();
                // The pool is increased only when its current value is already at or above its
                // max; otherwise, and for the Up keys, nothing happens and no message is shown.
                if (poolHP.poolHP >= poolHP.poolHPMax) {
                    poolHP.AddPoolHP();
                }
                break;
            case "poolHPUp":
                break;
            case "poolMP":
                UIPoolData poolMP = Data.meshManage.poolSlot.GetComponent<UIPoolData>();
                if (poolMP.poolMP >= poolMP.poolMPMax) {
                    poolMP.AddPoolMP();
                }
                break;
            case "poolMPUp":
                break;
            case "poolAP":
                UIPoolData poolAP = Data.meshManage.poolSlot.GetComponent<UIPoolData>();
                if (poolAP.poolAP >= poolAP.poolAPMax) {
                    poolAP.AddPoolAP();
                }
                break;
            case "poolAPUp":
                break;
        }
    }
}
