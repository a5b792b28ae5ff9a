/*
 * Creates and extends the invulnerability buff on the parent unit. The first call loads the buff
 * from fileType/buffType, attaches UnitUnrivaledBuff, shows or strips its SkillMagic and registers
 * the buff with the State. Later calls reuse the same buff and may lengthen its timer.
 */
using UnityEngine;

public class UnitUnrivaledMono : MonoBehaviour
{
	GameObject          buff                                = null;

    bool                isNoMagic                           = false;

    string              fileType            = "BuffType";
	string              buffType            = "unitUnrivaled";

    /// <summary>
    /// FileType and BuffType only matter if set before the first UnrivaledUnitTime call, since the
    /// buff is loaded once.
    /// </summary>
    public string FileType
    {
        set { fileType = value; }
    }

    public string BuffType
    {
        set { buffType = value; }
    }

    public bool IsNoMagic
    {
        set { isNoMagic = value; }
    }

	public void UnrivaledUnitTime(float time)
	{
        State mState = transform.parent.GetComponent<State>();
		if(!buff)
		{
            buff = (GameObject)Instantiate(Resources.Load(fileType + "/" + buffType));
            buff.transform.parent = transform;
			buff.AddComponent<UnitUnrivaledBuff>();

            SkillMagic mMagic = buff.GetComponent<SkillMagic>();

            if (mMagic)
            {
                if(!isNoMagic)
                {
                    mMagic.AddTargetMagic(transform.parent.gameObject);
                }
                else
                {
                    mMagic.isShowIcon = false;
                    GameObject.Destroy(mMagic);
                }
            }

            mState = transform.parent.GetComponent<State>();
			mState.AddUnitBuff(buff);
		}

        BuffInfo mInfo = buff.GetComponent<BuffInfo>();
        // The timer is only lengthened. Example: with TimeValue 3, a request of 2 changes nothing,
        // while a request of 5 calls DelayBuffTiming with 5.
        if(time > mInfo.TimeValue)
        {
            mInfo.DelayBuffTiming(transform.parent.gameObject, time);
        }
	}

    public void CancelEffect()
    {
        State mState = transform.parent.GetComponent<State>();
        // Deletes the buff through the unit's State.
        mState.DeleteSelectBuff(buff);
    }
}
