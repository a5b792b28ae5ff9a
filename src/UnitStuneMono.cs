/*
 * Keeps one stun buff and its visual effect on the parent unit. StuneUnitTime records the stunner
 * and its position and replaces the visual effect. It creates the stun buff the first time and
 * reuses it afterwards, restarting its timer through DelayBuffTiming. The buff carries
 * UnitStuneBuff, which on removal calls RemoveBuff to clear the effect and this component.
 */
using UnityEngine;

public class UnitStuneMono : MonoBehaviour
{
	GameObject          speller                             = null;
	GameObject          buff                                = null;
	GameObject          magic                               = null;
    
	/// <summary>
	/// Applies to the next effect only, since StuneMagicCreate resets it after use.
	/// </summary>
	bool                isNoMagic                           = false;
    bool                isNoSound                             = false;

	Vector3             trackPoint                          = Vector3.zero;

    string              fileType                            = "BuffType";
    string              magicType                           = "unitStuneMagic";

    public GameObject Speller
    {
        get{ return speller; }
    }

    public Vector3 TrackPoint
    {
        get{ return trackPoint; }
    }

    public string MagicType
    {
        set { magicType = value; }
    }

    public bool IsNoMagic
    {
        set{ isNoMagic = value; }
    }

    public bool IsNoSound
    {
        set { isNoSound = value; }
    }

    public void MagicTypeBase()
    {
        magicType = "unitStuneMagic";
    }
    
    public void StuneUnitTime(GameObject unit, float time)
    {
        // A null stunner keeps the previous speller and track point.
        if(unit)
        {
            speller = unit;
			trackPoint = speller.transform.position;
        }
        
		StuneMagicCreate();
        
		BuffInfo mInfo;
        
		if(!buff)
        {
            mInfo = StuneBuffCreate();
        }
        else
        {
            mInfo = buff.GetComponent<BuffInfo>();
        }
        
        mInfo.DelayBuffTiming(transform.parent.gameObject, time);
    }

    BuffInfo StuneBuffCreate()
    {
        //Buff附加表现
        buff = (GameObject)Instantiate(Resources.Load("BuffType/unitStune"));
        // The buff is parented to this object and flagged below as deletable, a debuff, and
        // purgeable.
        buff.name = "unitStune";
        buff.transform.parent = transform;
        buff.AddComponent<UnitStuneBuff>();
        
		State mState = transform.parent.GetComponent<State>();
		mState.AddUnitBuff(buff);
        
		BuffInfo mInfo = buff.GetComponent<BuffInfo>();
		mInfo.isDelete = true;
        mInfo.isDeBuff = true;
        mInfo.isPurge = true;

        return mInfo;
    }
    
	void StuneMagicCreate()
	{
		DestroyOldMagic();
		
		//创建附加效果
		magic = (GameObject)Instantiate(Resources.Load(fileType+"/"+magicType));
		// The effect is placed under Data.levelBase, not under the unit.
		magic.transform.parent = Data.levelBase;
        SkillMagic mMagic = magic.GetComponent<SkillMagic>();

		if(mMagic)
		{
            if(!isNoMagic)
            {
                // isNoSound is passed only when set; otherwise the one-argument overload is used.
                if (!isNoSound)
                {
                    mMagic.AddTargetMagic(transform.parent.gameObject);
                }
                else
                {
                    mMagic.AddTargetMagic(transform.parent.gameObject, isNoSound);
                }
            }
            else
            {
                // For a suppressed effect, the icon is hidden and SkillMagic is removed, leaving
                // the bare object.
                mMagic.isShowIcon = false;
                GameObject.Destroy(mMagic);
            }
            isNoMagic = false;
		}
	}
	
	void DestroyOldMagic()
	{
		if(!magic)
		{
			return;
		}
		// The old effect is handed to AutoDestroyTime and told to end; the magic field still
		// points at it until it is replaced.
		magic.AddComponent<AutoDestroyTime>();
		SkillMagic oldMagic = magic.GetComponent<SkillMagic>();
		if(oldMagic)
		{
			oldMagic.DestroyAllMagic();
		}
	}
	
	public void RemoveBuff()
	{
        DestroyOldMagic();

		//删除脚本
        Destroy(this);
	}
}
