using UnityEngine;
using UnitSpace;

/// <summary>
/// Gives a unit a limited number of revivals, kept per prefab in screen data under relive plus
/// prefabId. UnitIsRelive spends one, and SureRelive brings the unit back to life with HP restored
/// and its death flags cleared. Mirror images never use it.
/// </summary>
public class Action_Relive : MonoBehaviour
{
	public int time;
	public int maxTime;
	float runTime = 0;
	float deathTime = 0;
	string saveKey;
	public UITargetSlot infoShow;

	void Start()
	{
		MirrorImage mirror = GetComponent<MirrorImage>();
		if(!mirror)
		{
			GameManage game = Data.ScreenBase.GetComponent<GameManage>();
			if(game)
			{
				game.AddGamesStart(gameObject);
			}
			else
			{
				ReliveBaseData();
			}
		}
		else
		{
			Destroy(this);
		}
	}

	void GameStart()
	{
		ReliveBaseData();
	}

	void ReliveBaseData()
	{
		if(GetComponent<MirrorImage>())
		{
			Destroy(this);
		}
		else
		{
			saveKey = "relive" + GetComponent<State>().prefabId;
			Data.screenInfo.AddScreenKey(saveKey);
			// A stored count wins over the inspector value; the first time, the inspector value is
			// stored.
			if(Data.screenInfo.HasKey(saveKey))
			{
				time = Data.screenInfo.GetInt(saveKey);
			}
			else
			{
				Data.screenInfo.SetInt(saveKey,time);
			}
		}
	}

	public void SureRelive(State state)
	{
        if(state.ctrlType == CtrlType.player)
        {
		    // Players come back with half of base plus magic HP, e.g. 100 + 20 gives 60; others
		    // get all of it.
		    state.HP = (state.HPBase + state.HPMagic) / 2;
        }
        else
        {
		    state.HP = state.HPBase + state.HPMagic;
        }
		SaveMapUnit.SaveState(state);
		gameObject.layer = LayerMask.NameToLayer("Unit");
		Unit.AgentEnabled(gameObject,true);
		if(state.animatorCtrl)
		{
			Animator anim = state.animatorCtrl.GetComponent<Animator>();
			anim.speed = 1;
		}
		state.monoCtrl.Stop();
		state.IsDead = false;
		state.IsHold = false;
		state.IsStunned = false;
		state.IsJugeDead = false;
		state.onScreen.ResetOnScreen();
		state.EffectListEmission(true);
	}

	public void AddUnitRelive()
	{
	}

	public bool UnitIsRelive()
	{
		// A count of zero refuses; a negative count never reaches zero and so never refuses.
		if(time == 0)
		{
			return false;
		}
		--time;
		Data.screenInfo.SetInt(saveKey,time);
		State state = GetComponent<State>();
		SaveMapUnit.SaveUnitHP(state.prefabId,state.HPBase + state.HPMagic);
		if(infoShow)
		{
			infoShow.TargetReliveUpdate(gameObject);
		}
		return true;
	}
}
