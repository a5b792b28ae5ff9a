/*
 * Makes the parent unit cloaked. CloakingUnitTime records the source skill and the durations, and
 * swaps the armature's materials for transparent copies. It then either cloaks at once or lets
 * Update fade alpha toward 0.5 over the delay. Entering cloak creates or extends a timed buff,
 * flags State, turns off navmesh obstacle avoidance, and registers TriggerCtrl event strings that
 * match the names of the Trigger methods here, minus the suffix. Those triggers cancel the cloak:
 * normally by deleting the buff, in pause mode by revealing the unit and restarting the delay.
 * RemoveCloaking undoes all of this and destroys the component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq; // Enumerable

public class UnitCloakingMono : MonoBehaviour {
	/// <summary>
	/// Skill object that last started cloaking; it is passed into both buffs' data.
	/// </summary>
	private GameObject source;
	private float lastTime;
	/// <summary>
	/// Seconds the fade lasts before cloak is entered; Update divides by it.
	/// </summary>
	private float delayTime;
	/// <summary>
	/// Time.time at which the current fade began.
	/// </summary>
	private float runTime;
	
	/// <summary>
	/// Pause mode: attacks reveal the unit and restart the delay instead of ending the cloak. While
	/// set, CloakingUnitTime ignores new calls.
	/// </summary>
	private bool isPause;
	/// <summary>
	/// Set after the first pause-mode entry, so later re-entries do not reset the buff.
	/// </summary>
	private bool isOnPause;
	/// <summary>
	/// Update fades only while this is true; EnterCloaking clears it.
	/// </summary>
	private bool isTiming;
	
	/// <summary>
	/// Alpha the current fade starts from.
	/// </summary>
	private float staAlpha = 1;
	/// <summary>
	/// Last alpha applied by TransparencyData.
	/// </summary>
	private float curAlpha = 1;
	
	private BuffInfo buffInfo;
	private GameObject buff;
	
	private GameObject delayCloaking;
	/// <summary>
	/// Prefix for the message sent to the state group on attack; when empty, no message is sent.
	/// </summary>
	private string atkTrigger = string.Empty;
	
	private string fileType = "BuffType";
	private string buffType = "unitCloaking";
	private string delayBuffType = "unitCloakingDelay";
	
	/// <summary>
	/// Renderers whose material alpha is changed; empty until CopyMaterials, PauseUnitCloaking or
	/// RemoveCloaking fills it.
	/// </summary>
	private MeshRenderer[] renders = new MeshRenderer[0];
	
	/// <summary>
	/// Every skill that has started cloaking here; casting any of them does not break the cloak.
	/// </summary>
	public GameObject[] sources = new GameObject[0];
	
	public string FileType{
		set{ fileType = value; }
	}
	
	public string BuffType{
		set{ buffType = value; }
	}
	
	public GameObject Source{
		get{ return source; }
	}
	
	public string AtkTrigger{
		set{ atkTrigger = value; }
	}
	
	void Update () {
		if(!isTiming){
			return;
		}
		
		// Example: delayTime 2 and 1 second elapsed give timer 0.5. Lerp clamps timer to 0..1, so
		// from staAlpha 1 the alpha is 0.75.
		float timer = (Time.time - runTime) / delayTime;
		
		float tagAlpha = Mathf.Lerp(staAlpha, 0.5f, timer);
		
		// EnterCloaking clears isTiming, so this branch runs once per fade.
		if(timer >= 1){
			DelayCloakingManage();
		}
		else{
			TransparencyData(tagAlpha);
		}
	}
	
	/// <summary>
	/// Normal mode hands the cloak buff to State for deletion. Pause mode reveals the unit and
	/// starts the delay again.
	/// </summary>
	public void CancelCloaking(){		
		if(!isPause){
			State state = transform.parent.GetComponent<State>();
			state.DeleteSelectBuff(buff);
		}
		else{
			PauseUnitCloaking();
		}
	}
	
	private void UnitCloakingAtkTrigger(){
		if(!buff){
			return;
		}
		
		// Melee attacks send prefix plus "Melee", but only when State is not remote.
		if(atkTrigger.Length > 0){
			State state = transform.parent.GetComponent<State>();
			if(!state.isRemote){
				state.stateGroup.SendMessage(atkTrigger+"Melee", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		CancelCloaking();
	}
	
	public void UnitCloakingAtkMissile(Missile missile){
		// With no cloak buff yet, or after it is gone, attacks change nothing.
		if(!buff){
			return;
		}
		
		if(atkTrigger.Length > 0){
			State state = transform.parent.GetComponent<State>();
			state.stateGroup.SendMessage(atkTrigger+"Remote", missile, SendMessageOptions.DontRequireReceiver);
		}
		
		CancelCloaking();			
	}
	
	private void UnitCloakingSkillTrigger(){
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		
		// The source check comes before the buff check, so a listed skill returns either way.
		if(System.Array.IndexOf(sources, triggerCtrl.spellSkill) != -1){
			return;
		}
		
		if(!buff){
			return;
		}
		
		CancelCloaking();
	}
	
	private void UnitCloakingTrigger(){
		if(!buff){
			return;
		}
		
		CancelCloaking();
	}
	
	/// <summary>
	/// In pause mode only the first entry resets the buff. Later entries after a reveal re-cloak
	/// without extending the duration.
	/// </summary>
	private void DelayCloakingManage(){
		if(!isPause){
			ResetCloaking(source, lastTime, isPause);
			EnterCloaking();
		}
		else{		
			if(!isOnPause){
				ResetCloaking(source, lastTime, isPause);
				isOnPause = true;
			}
			EnterCloaking();
		}
	}
	
	private void PauseUnitCloaking(){		
		State state = transform.parent.GetComponent<State>();
		state.IsCloaking = false;		
		renders = state.armature.GetComponentsInChildren<MeshRenderer>();
		NavMeshAgent obstacle = state.GetComponent<NavMeshAgent>();
		obstacle.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
		
		// Opacity is restored before staAlpha copies curAlpha, so the new fade starts from 1.
		TransparencyData(1);
		
		staAlpha = curAlpha;
		isTiming = true;
		runTime = Time.time;
		
		ResetCloakingDelay(source, delayTime);
	}
	
	/// <summary>
	/// Unregisters the same five strings EnterCloaking adds. Renderers are re-read so newly
	/// attached meshes also return to full opacity.
	/// </summary>
	public void RemoveCloaking(){		
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.RemoveEventString(ref triggerCtrl.pickUpWeapon, "UnitCloaking");
		triggerCtrl.RemoveEventString(ref triggerCtrl.dorpOutWeapon, "UnitCloaking");
		triggerCtrl.RemoveEventString(ref triggerCtrl.pickUpPart, "UnitCloaking");
		triggerCtrl.RemoveEventString(ref triggerCtrl.atkEndEvent, "UnitCloakingAtk");
		triggerCtrl.RemoveEventString(ref triggerCtrl.spellSkillEvent, "UnitCloakingSkill");
		
		State state = transform.parent.GetComponent<State>();
		state.IsCloaking = false;
		isOnPause = false;
		isPause = false;
		
		renders = state.armature.GetComponentsInChildren<MeshRenderer>();
		NavMeshAgent obstacle = state.GetComponent<NavMeshAgent>();
		obstacle.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
		
		TransparencyData(1);
		
		Destroy(this);		
	}
	
	private void EnterCloaking(){		
		State state = transform.parent.GetComponent<State>();
		isTiming = false;
		state.IsCloaking = true;
		TransparencyData(0.5f);
		
		NavMeshAgent obstacle = state.GetComponent<NavMeshAgent>();
		obstacle.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		
		// Stops any pickup, drop, spell or attack in progress when cloak begins.
		if(state.IsPickWeapon || state.IsDorpWeapon || state.IsPickPart || state.IsSpell || state.IsAttack){
			state.monoCtrl.Stop();
		}
		
		TriggerCtrl triggerCtrl = GetComponent<TriggerCtrl>();
		triggerCtrl.AddEventString(ref triggerCtrl.pickUpWeapon, "UnitCloaking");
		triggerCtrl.AddEventString(ref triggerCtrl.dorpOutWeapon, "UnitCloaking");
		triggerCtrl.AddEventString(ref triggerCtrl.pickUpPart, "UnitCloaking");
		triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "UnitCloakingAtk");
		triggerCtrl.AddEventString(ref triggerCtrl.spellSkillEvent, "UnitCloakingSkill");
	}
	
	public void CloakingUnitTime(GameObject skill, float lastData, float delayData, bool isPauseData){
		if(isPause){
			return;
		}
		
		source = skill;
		lastTime = lastData;
		delayTime = delayData;
		isPause = isPauseData;
		
		// A new source is appended by copying the array into a list and back, one element longer.
		if(System.Array.IndexOf(sources, source) == -1){
			List<GameObject> itemList = new List<GameObject>();
			itemList = Enumerable.ToList(sources);
			itemList.Add(source);
			
			sources = new GameObject[itemList.Count];
			itemList.CopyTo(sources);
		}
		
		// Transparent materials must be in place before any alpha change shows.
		CopyMaterials();
		
		// A zero delay cloaks at once. Otherwise the fade starts from the current alpha, so a unit
		// already at 0.5 stays at 0.5 until cloak is entered.
		if(delayData == 0){
			ResetCloaking(source, lastTime, isPause);
			EnterCloaking();
		}
		else{
			staAlpha = curAlpha;
			isTiming = true;
			runTime = Time.time;
			
			ResetCloakingDelay(source, delayTime);
		}
	}
	
	/// <summary>
	/// Loads the prefab from fileType/buffType, by default BuffType/unitCloaking, once per
	/// component.
	/// </summary>
	private void ResetCloaking(GameObject source, float lastData, bool isPauseData){		
		State state = transform.parent.GetComponent<State>();
		
		if(!buff){
			buff = Instantiate(Resources.Load(fileType+"/"+buffType)) as GameObject;
			buff.transform.parent = transform;
			buff.AddComponent<UnitCloakingBuff>();
			buffInfo = buff.GetComponent<BuffInfo>();		
			buffInfo.BaseData(state.gameObject, source);
			buffInfo.isDelete = true;
			buffInfo.isPurge = true;
			state.AddUnitBuff(buff);
		}
		
		// The duration only grows. Example: TimeValue 3 and lastData 5 re-time to 5; lastData 2
		// leaves it as it is.
		if(lastData > buffInfo.TimeValue){
			buffInfo.BaseData(state.gameObject, source);	
			buffInfo.DelayBuffTiming(state.gameObject, lastData);
		}
	}
	
	/// <summary>
	/// Unlike the cloak buff, the delay buff is re-timed on every call.
	/// </summary>
	private void ResetCloakingDelay(GameObject source, float delayData){
		State state = transform.parent.GetComponent<State>();
		
		if(!delayCloaking){
			delayCloaking = Instantiate(Resources.Load(fileType+"/"+delayBuffType)) as GameObject;
			delayCloaking.transform.parent = transform;
			state.AddUnitBuff(delayCloaking);
		}
		
		BuffInfo info = delayCloaking.GetComponent<BuffInfo>();		
		info.BaseData(state.gameObject, source);	
		info.DelayBuffTiming(state.gameObject, delayData);
	}
	
	/// <summary>
	/// Changes only alpha and keeps RGB. Destroyed renderers or materials are skipped. curAlpha is
	/// recorded so the next fade starts from it.
	/// </summary>
	public void TransparencyData(float alpha){		
		foreach(MeshRenderer render in renders){
			if(!render){
				continue;
			}
			
			foreach(Material material in render.materials){
				if(!material){
					continue;
				}
				
				Color mat = material.color;
				material.color = new Color(mat.r, mat.g, mat.b, alpha);
			}
		}
		
		curAlpha = alpha;
	}
	
	/// <summary>
	/// Replaces every armature material with a new Transparent/Diffuse material that keeps the
	/// colour and main texture. Other material properties are not carried over.
	/// </summary>
	private void CopyMaterials(){
		State state = transform.parent.GetComponent<State>();	
		renders = state.armature.GetComponentsInChildren<MeshRenderer>();
		
		Shader shader = Shader.Find("Transparent/Diffuse");
		
		foreach(MeshRenderer render in renders){
			Color[] renMaterialColor = new Color[render.materials.Length];
			Texture[] renTexture = new Texture[render.materials.Length];
			
			for(int i = 0; i < render.materials.Length; i++){
				renMaterialColor[i] = render.materials[i].color;
				renTexture[i] = render.materials[i].mainTexture;
			}
			
			Material[] newMaterials = new Material[renMaterialColor.Length];
			
			for(int j = 0; j < newMaterials.Length; j++){
				newMaterials[j] = new Material(shader);
				newMaterials[j].shader = shader;
				newMaterials[j].color = new Color(renMaterialColor[j].r, renMaterialColor[j].g, renMaterialColor[j].b, renMaterialColor[j].a);
				newMaterials[j].mainTexture = renTexture[j];
			}
			render.materials = newMaterials;
		}
	}
}
