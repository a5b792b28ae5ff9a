/*
 * Tiles copies of baseTerrain over a grid that covers rightTop, keeping the original as the first
 * tile.
 */
using UnityEngine;

public class ScreenTerrain : MonoBehaviour {
	public GameObject baseTerrain;
	public Vector2 leftDown;
	public Vector2 rightTop;
	public GameObject[] swapns;
	
	public void CreateTerrain () {
		float bsX,bsZ;
		// A leftDown of (0, 0) means the tile size is taken from the renderer's bounds; otherwise
		// leftDown is the size.
		if(leftDown.x == 0 && leftDown.y == 0){
			Bounds b = baseTerrain.renderer.bounds;
			bsX = b.size.x;
			bsZ = b.size.z;
		}
		else{
			bsX = leftDown.x;
			bsZ = leftDown.y;
		}

		int i,j;
		// Counts round up, so rightTop.x of 250 with tiles 100 wide gives 3 columns.
		i = Mathf.CeilToInt(rightTop.x/bsX);
		j = Mathf.CeilToInt(rightTop.y/bsZ);
		
		if(swapns.Length>0){
			GameObject[] objs = swapns;
			// Starts at 1 so the original terrain at index 0 survives.
			for(int s=1;s<swapns.Length;s++){
				if(objs[s]){
					Destroy(objs[s]);
				}
			}
		}

		swapns = new GameObject[i*j];
		
		for(int m=0;m<j;m++){
			for(int n=0;n<i;n++){
				// Row-major order: with 3 columns, tile n=1, m=2 is index 7, placed 1 tile along x
				// and 2 along z.
				int num=n+i*m;

				if(num==0){
					swapns[0] = baseTerrain;
				}
				else{
					swapns[num]=(GameObject)Instantiate(baseTerrain);
					swapns[num].name=baseTerrain.name;
					swapns[num].transform.position=baseTerrain.transform.position+new Vector3(n*bsX,0,m*bsZ);
					swapns[num].transform.rotation=baseTerrain.transform.rotation;
					swapns[num].transform.parent=transform;
				}
			}
		}
	}
}
