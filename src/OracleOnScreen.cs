/*
 * Creates a model from Resources as a child of this object while its renderer is visible, and
 * destroys it when the renderer leaves view. If the named asset is missing, itemModel/skillHit is
 * used instead.
 */
using UnityEngine;

public class OracleOnScreen : MonoBehaviour {

	public string modelName;		//预约加载模型名称
	private GameObject model;		//模型对象
	//---------------------------------------
	
	
	void OnBecameVisible()			//进入视野中
	{
		if(!model)
		{
			Object mainAsset = Resources.Load("itemModel/" + modelName);
			if(!mainAsset)
			{
				mainAsset = Resources.Load("itemModel/skillHit");
			}
			
			//建立模型
			model = (GameObject)Instantiate(mainAsset);
			model.name = "model";
			model.transform.parent = transform;
			model.transform.localPosition = Vector3.zero;
		}
	}
	
	void OnBecameInvisible()		//脱离视野
	{
		if(model)
		{
			GameObject.Destroy(model);
			model = null;
		}
	}
	
}
