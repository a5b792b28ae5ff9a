/*
 * Turns a list of Addition entries into skill bonus values scaled from a unit's State. Each entry
 * is selected by its keyLoc, reads one stat chosen by its type and multiplies that stat by its
 * rate. AddData returns the plain numeric sum for a key and keeps no state. AddInfo rebuilds the
 * formula and dataNum fields on every call, so Formula only reflects the key of the most recent
 * AddInfo call. Stats taken from the soul core add nothing when the State has none.
 */
using System.Xml;
using UnityEngine;
using UnitSpace;

public class SkillAddition : MonoBehaviour {

    /// <summary>
    /// Entries for every key share this array; only those whose keyLoc equals the requested key are
    /// used.
    /// </summary>
    public Addition[] addition;
    /// <summary>
    /// Filled only by AddInfo and read through Formula; each AddInfo call clears it first.
    /// </summary>
    string formula = string.Empty;
    /// <summary>
    /// Running total shared between AddInfo and TypeInfo; TypeInfo adds to it, so the text it
    /// builds covers all matching entries seen so far.
    /// </summary>
    float dataNum = 0f;

    /// <summary>
    /// Sums the scaled value of each matching entry. Example: entries atk rate 0.5 and HP rate 0.1
    /// on key 1, with atk 40, HPBase 300 and HPMagic 100, give 20 + 40 = 60. With no match the
    /// result is 0.
    /// </summary>
    public float AddData(State state, int key) {

        // A local total, so the dataNum field used by AddInfo is left untouched.
        float dataNum = 0f;
        foreach (Addition add in addition) {
            if (add.keyLoc == key) {
                dataNum += TypeData(state, add);
            }
        }
        return dataNum; ;
    }

    /// <summary>
    /// Returns one entry's contribution; a type with no case gives 0.
    /// </summary>
    float TypeData(State state, Addition add) {

        float temp = 0f;
        switch (add.type) {
            case AddType.atk:
                temp += (state.atk * add.rate);
                break;
            case AddType.def:
                temp += (state.def * add.rate);
                break;
            case AddType.movSpd:
                temp += (state.movSpd * add.rate);
                break;
            case AddType.damRange:
                temp += (state.damRange * add.rate);
                break;
            case AddType.HP:
                // HP and MP scale from the base and magic parts added together.
                temp += ((state.HPBase + state.HPMagic) * add.rate);
                break;
            case AddType.MP:
                temp += ((state.MPBase + state.MPMagic) * add.rate);
                break;
            case AddType.soul:
                // The soul core is checked with Unity's object truth test, so a missing or
                // destroyed core makes these stats contribute 0.
                if (state.soulCore) {
                    temp += (state.soulCore.soulEnergySum * add.rate);
                }
                break;
            case AddType.force:
                if (state.soulCore) {
                    temp += (state.soulCore.forceSum * add.rate);
                }
                break;
            case AddType.agility:
                if (state.soulCore) {
                    temp += (state.soulCore.agilitySum * add.rate);
                }
                break;
            case AddType.anger:
                if (state.soulCore) {
                    temp += (state.soulCore.angerSum * add.rate);
                }
                break;
            case AddType.command:
                if (state.soulCore) {
                    temp += (state.soulCore.commandSum * add.rate);
                }
                break;
            case AddType.intellect:
                if (state.soulCore) {
                    temp += (state.soulCore.intellectSum * add.rate);
                }
                break;
            case AddType.politics:
                if (state.soulCore) {
                    temp += (state.soulCore.politicsSum * add.rate);
                }
                break;
            case AddType.strategy:
                if (state.soulCore) {
                    temp += (state.soulCore.strategySum * add.rate);
                }
                break;
            default:
                return 0f;
        }
        return temp;
    }

    /// <summary>
    /// Builds the joined formula text for a key and returns the signed value string. Matches are
    /// joined with +, as in label x rate + label x rate. Because dataNum keeps accumulating across
    /// the loop, the string from the last match covers the whole sum; with no match an empty string
    /// is returned.
    /// </summary>
    public string AddInfo(State state, int key) {

        dataNum = 0f;
        formula = string.Empty;
        int index = 0;
        string itemInfo = string.Empty;
        // Display labels come from the property UI text node, looked up by the enum name of each
        // type.
        XmlNodeList info = Data.LoadUITextNode("property");
        foreach (Addition add in addition) {
            if (add.keyLoc == key) {
                if (index > 0) {
                    formula += "+";
                }
                // Percent entries show the rate times 100, so rate 0.25 is shown as x25%.
                if (!add.isPerenct) {
                    formula += Data.LoadNodeInfo(info, add.type.ToString()) + "x" + add.rate.ToString();
                } else {
                    formula += Data.LoadNodeInfo(info, add.type.ToString()) + "x" + (add.rate * 100f) + "%";
                }
                index++;
                itemInfo = TypeInfo(state, add);
            }
        }
        return itemInfo;
    }

    /// <summary>
    /// Read after AddInfo; it holds whatever that call built.
    /// </summary>
    public string Formula {
        get { return this.formula; }
    }


    /// <summary>
    /// Adds this entry's contribution into the dataNum field and formats the running total, not
    /// just this entry. A type with no case leaves the total unchanged.
    /// </summary>
    string TypeInfo(State state, Addition add) {

        string re = string.Empty;
        switch (add.type) {
            case AddType.atk:
                dataNum += (state.atk * add.rate);
                break;
            case AddType.def:
                dataNum += (state.def * add.rate);
                break;
            case AddType.movSpd:
                dataNum += (state.movSpd * add.rate);
                break;
            case AddType.damRange:
                dataNum += (state.damRange * add.rate);
                break;
            case AddType.HP:
                dataNum += ((state.HPBase + state.HPMagic) * add.rate);
                break;
            case AddType.MP:
                dataNum += ((state.MPBase + state.MPMagic) * add.rate);
                break;
            case AddType.soul:
                if (state.soulCore) {
                    dataNum += (state.soulCore.soulEnergySum * add.rate);
                }
                break;
            case AddType.force:
                if (state.soulCore) {
                    dataNum += (state.soulCore.forceSum * add.rate);
                }
                break;
            case AddType.agility:
                if (state.soulCore) {
                    dataNum += (state.soulCore.agilitySum * add.rate);
                }
                break;
            case AddType.anger:
                if (state.soulCore) {
                    dataNum += (state.soulCore.angerSum * add.rate);
                }
                break;
            case AddType.command:
                if (state.soulCore) {
                    dataNum += (state.soulCore.commandSum * add.rate);
                }
                break;
            case AddType.intellect:
                if (state.soulCore) {
                    dataNum += (state.soulCore.intellectSum * add.rate);
                }
                break;
            case AddType.politics:
                if (state.soulCore) {
                    dataNum += (state.soulCore.politicsSum * add.rate);
                }
                break;
            case AddType.strategy:
                if (state.soulCore) {
                    dataNum += (state.soulCore.strategySum * add.rate);
                }
                break;
        }

        // Whole totals and totals above 10 are shown with no decimals, others with one: 12.34
        // becomes +12 and 3.14 becomes +3.1. isInteger truncates instead of rounding in both
        // branches, and isReduce only switches the sign prefix, not the value.
        if (dataNum == (int)dataNum || dataNum > 10f) {
            if (add.isInteger) {
                if (!add.isReduce) {
                    re = "+" + ((int)dataNum).ToString();
                } else {
                    re = "-" + ((int)dataNum).ToString();
                }
            } else {
                if (!add.isReduce) {
                    re = "+" + dataNum.ToString("0");
                } else {
                    re = "-" + dataNum.ToString("0");
                }
            }
        } else {
            if (add.isInteger) {
                if (!add.isReduce) {
                    re = "+" + ((int)dataNum).ToString();
                } else {
                    re = "-" + ((int)dataNum).ToString();
                }
            } else {
                if (!add.isReduce) {
                    re = "+" + dataNum.ToString("0.0");
                } else {
                    re = "-" + dataNum.ToString("0.0");
                }
            }
        }

        return re;
    }
}
