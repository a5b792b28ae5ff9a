/*
 * While Data.isLeveling is set, every 30th MemoryCount call resets the counter and unloads unused
 * assets.
 */
using UnityEngine;

public class ScreenMemoryClear : MonoBehaviour 
{
	int curCount;
	int maxCount = 30;

	void Awake()
	{
		Data.memoryClear = this;
	}
	
	public void MemoryCount()
	{
		if(!Data.isLeveling) return;

		curCount++;
		
		if(curCount < maxCount) return;
		
		curCount = 0;
		Resources.UnloadUnusedAssets();
	}
}
