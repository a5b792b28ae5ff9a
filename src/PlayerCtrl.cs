/*
 * Turns screen clicks into orders for the unit the player controls. HitScreenObject raycasts the
 * Unit layer before the Path layer: unit hits go to SelectUnit and path hits become a move order.
 * SelectUnit chooses hold, attack or nothing from the clicked unit's relation to Data.ctrlTarget.
 * PlayerTargetAtOnce and PlayerTargetSmooth switch control, moving the control type and audio
 * listener to the new unit and firing the old unit's changed event. Clicks are ignored until one
 * of these two methods has set state.
 */
using UnityEngine;

//玩家动作控制

public class PlayerCtrl : MonoBehaviour {
	
	//属性
	GameObject target;
	
	State state;
	MonoCtrl monoCtrl;
	
	int guiLabel, unitLay;
	string moveTips, noMoveTips;
	
	GameObject clickTarget;				//鼠标点击目标
	
	
	//目标
	public GameObject Target{
		get{return target;}
		set{target = value;}
	}
	
	void Start () {
		
		Data.playerCtrl = this;
		guiLabel = LayerMask.NameToLayer("guiLabel");							//GUI层如果汇报错，编辑器和菜单设置不同步，设置菜单和文件
		unitLay = 1 << LayerMask.NameToLayer("Unit");
		Data.pathLayer = 1 << LayerMask.NameToLayer("Path");
		noMoveTips = Data.LoadUIText("playerCtrl", "noMove");
	}
	
	
	//判断点击的如果是GUI，就返回
	bool CheckGUITexture(GUIElement triggerGuiE){
		
		if(triggerGuiE && triggerGuiE.gameObject.layer == guiLabel)			//GUI层上的提示时由于触发，点击地面，模型mesh内加的单元触发器脚本
		{
			return true;
		}
		return false;		
	}		
	
	
	
	//激活选中圆环
	void ActiveSelectCircle(GameObject target){			//非单位鼠标点击圆环移到之前选中

		// Only one select circle is kept open: the circle on the previously clicked unit is closed
		// before the new one opens. Clicking the same unit again changes nothing.
		if(state.clickTarget)
		{
			if(state.clickTarget == target)
			{
				return;
			}
			State ss = state.clickTarget.GetComponent<State>();
			ss.CloseSelectCircle();
		}			
		
		State s = target.GetComponent<State>();
		s.OpenSelectCircle(state.gameObject);
		state.clickTarget = target;
			
	}	
	
	
	
	
	
	
	void ClickTargetCircle(GameObject curTarget){
		
		// Clicking the controlled unit itself leaves the circles as they are; that case is handled
		// in SelectUnit.
		if(curTarget == Data.ctrlTarget)
		{
			return;
		}
		
		if(!clickTarget)
		{
			clickTarget = curTarget;
			ActiveSelectCircle(curTarget);
		}
		else
		{
			if(curTarget != clickTarget)
			{
				State s2 = curTarget.GetComponent<State>();
				s2.DeleteCircle();
				ActiveSelectCircle(curTarget);
				clickTarget = curTarget;
			}
		}	
	}
	
	public void SelectUnit(GameObject target){
		
		ClickTargetCircle(target);												//点击关系圆移动

		State enemyState = target.GetComponent<State>();
		
		switch(UnitBuff.RelationState(Data.ctrlTarget, enemyState))				//根据玩家的点击，获取敌友目标，然后调用单元控制执行操作
		{
		// Clicking the controlled unit puts it on hold at its current position and clears any open
		// select circle.
		case UnitSpace.RelaType.self:
			Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "hold"));
			state.returnLoc = Data.ctrlTarget.transform.position;				//记录回归点
			monoCtrl.Hold();
			if(state.clickTarget)
			{
				State clickS = state.clickTarget.GetComponent<State>();
				clickS.CloseSelectCircle();
				state.clickTarget = null;
			}
			break;
		case UnitSpace.RelaType.enemy:
			if(!state.IsNoAtk && !state.IsHold)
			{
				// The return point is recorded only when IsLinkAttackTarget returns true.
				if(UnitBase.IsLinkAttackTarget(state, target))
				{
					state.returnLoc = Data.ctrlTarget.transform.position;					//记录回归点
				}
			}
			break;
		case UnitSpace.RelaType.destruct:
			state.returnLoc = Data.ctrlTarget.transform.position;						//记录回归点
			if(!state.IsNoAtk)															//未被禁止攻击时攻击目标
			{
				state.returnLoc = Data.ctrlTarget.transform.position;					//记录回归点
				monoCtrl.AttackUnit(target);	
			}
			break;
		}
		
		//单位被选中，执行被该单元触发的效果
		if(enemyState.triggerCtrl.selectedEvent.Length > 0)
		{
			// The clicked unit's selected event fires whatever its relation is, including self.
			enemyState.triggerCtrl.TriggerMethod(enemyState.triggerCtrl.selectedEvent);
		}
		
		
		
		if(Data.isChectUnit)
		{
			Data.meshManage.OpenInterface(target);
		}
		
	}
	
	
	//点击控制地面，GUI还没有分出，需要设置菜单和掩码，二进制数
	public void HitScreenObject(Vector3 screenPoint){
		
		if(!state || state.IsDead)																//没有控制对象或控制对象已死亡
		{
			return;
		}
	
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		RaycastHit hit;																//点击下第一个碰撞的物体
		
		// Both rays reach 100 units. A unit standing on the path takes the click because units are
		// tested first.
		if(Physics.Raycast(ray, out hit, 100, unitLay))								//先判断点击处是否是单元（碰撞点是mesh上的触发根据射线范围碰撞管理器）
		{
			this.SelectUnit(hit.transform.gameObject);
		}	
		else if(Physics.Raycast(ray, out hit, 100, Data.pathLayer))					//判断点击处是否是路面
		{
			
			if(!state.IsNoMove)														//当选中物体不被禁移动时
			{
				Data.CreateMoveMark(hit.point);										//创建移动标记
				state.returnLoc = hit.point;										//记录回归点
				Data.movePoint = hit.point;
				monoCtrl.MoveToLoc(hit.point);										//点击移动

				Data.meshManage.OpenInterface(Data.ctrlTarget);
			}
			else
			{
				Data.meshManage.UITextInfo(Data.ctrlTarget, noMoveTips);			//禁止移动文本提示
			}
		}	
		
	}
	
	
	public MonoCtrl GetMonoCtrl () {
		return monoCtrl;
	}
	
	//只传递队伍选择，不涉及控制
	public void PlayerTargetAtOnce(GameObject unit){
		// Reselecting the unit already under control does nothing, so its listener and events are
		// not set up twice.
		if(target && target == unit)
		{
			return;
		}
		
		// PlayerTargetChange must run first, because it sets state from the new unit and monoCtrl
		// is read from that state.
		PlayerTargetChange(unit, target);
		monoCtrl = state.monoCtrl;
		Data.ctrlTarget = unit;
		Data.cameraCtrl.CameraToUnitAtOnce(unit);
		target = unit;
		
	}
	
	public void PlayerTargetSmooth(GameObject unit){
		if(target && target == unit)
		{
			return;
		}
		
		PlayerTargetChange(unit, target);
		monoCtrl = state.monoCtrl;
		Data.ctrlTarget = unit;
		Data.cameraCtrl.CameraToUnitSmooth(unit, 1);
		target = unit;
		
	}
	
	
	//共有上面两个需要玩家控制正常使用
	//选中目标变更
	void PlayerTargetChange(GameObject newTarget, GameObject oldTarget){
			
		state = newTarget.GetComponent<State>();
		state.ctrlType = UnitSpace.CtrlType.player;
		state.DeleteCircle();
		
		if(state.raderMark)
		{
			state.raderMark.UpdateMark();				//只更新创建好的玩家颜色
			state.raderMark.OpenUnitMark();
		}
		
		//将可见单元的视野设为被玩家控制
		Data.searchShow.SeachShowToTarget(newTarget);
		
		
		
		///生成音频监听器
		Data.listener = newTarget.AddComponent<AudioListener>();
		
		// The old unit goes back to computer control and loses its AudioListener, so the listener
		// moves to the new unit.
		if(oldTarget)											//当选取队之前有的时候
		{
			State oldS = oldTarget.GetComponent<State>();
			oldS.ctrlType = UnitSpace.CtrlType.computer;
			if(oldS.raderMark)
			{
				oldS.raderMark.UpdateMark();
				oldS.raderMark.OpenUnitMark();
			}
			Destroy(oldTarget.GetComponent<AudioListener>());	//删除音频监听器

			
			TriggerCtrl trigger = oldTarget.GetComponent<State>().triggerCtrl;
			if(trigger.changedEvent.Length > 0)					//并且没有changedEvent关联事件就不执行changedEvent执行部分
			{
				trigger.TriggerMethod(trigger.changedEvent);		//并执行这个玩家之前被关联上的changedEvent事件
			}
			
		}
	}
	
	
	
}
