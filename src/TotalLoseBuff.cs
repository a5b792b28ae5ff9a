/*
 * Registers a removal event on its BuffInfo; the handler finds the buff target's TotalLoseMono and
 * calls RemoveEffect if one is still attached.
 */
using UnityEngine;

public class TotalLoseBuff : MonoBehaviour {
	
	void Start () {
		BuffInfo buff = GetComponent<BuffInfo>();
		// 将触发方法存进 Buff 的取消方法列表
		buff.AddRemoveTargetEvent("RemoveTotalLose");
	}
	
	// 当 Buff 持续时间到 或 承受者死亡
	private void RemoveTotalLoseTrigger(){
		BuffInfo buff = GetComponent<BuffInfo>();
		State target = buff.target.GetComponent<State>();
		TotalLoseMono mono = target.triggerCtrl.GetComponent<TotalLoseMono>();
		
		if(mono){
			mono.RemoveEffect();
		}
	}
}
