/*
 * Builds a flat grid mesh of accuracy by accuracy vertices across local x and z from -1 to 1,
 * shifted by pviot. Every vertex is set to the controlled unit's height relative to this object
 * plus 0.1. Start builds the mesh and projects it once; Update only records the current position
 * and rotation. TeamColor sets the renderer's material to entry id in mats.
 */
using UnityEngine;
using System.Collections.Generic;

//这是光环或地面选中，选中目标转移也可以用这个地面投影

public class ProjectorMesh : MonoBehaviour {
	
	public Vector3 pviot;
	public Material[] mats;
	public int accuracy;
	private Vector3[] vertices;							//网格顶点
	private Vector2[] uv;						
	private Vector3[] normals;
	private int[] triangles;
	private Transform[] ray; 								
	private Mesh mesh;
	private int count;
	private Transform thisT;
	
	private GameObject particle;
	private Vector3 lastLoc;
	private Vector3 lastEuler;
	
	void Start () {								//首先在地面创建投影网格
		
		// accuracy is set in the inspector and should be at least 2, since the grid steps divide
		// by accuracy - 1. With a value of 5 there are 25 vertices.
		count = accuracy * accuracy;			//accuracy的平方
		thisT = transform;
		
	
		BuildMesh();							//用于创建网格
		OnProjector();							//用于将网格投影到地面
	}
	
	void Update () {							
		if(lastLoc == transform.position && lastEuler == transform.eulerAngles)		//当目标当前的位置，角度与上次的是一样的不执行，不一样则变化
		{
			return;
		}
		lastLoc = transform.position;
		lastEuler = transform.eulerAngles;
	}
	
	//队伍
	public void TeamColor(int id){		//黑白哪种色
		
		MeshRenderer meshR = GetComponent<MeshRenderer>();
		meshR.material = mats[id];
	}
	
	
	//投影
	void OnProjector(){
		
		Vector3 myLoc = thisT.position;										
		
		for(int i = 0; i < count; i ++)			
		{
				// Every vertex gets the same height, so the grid stays flat. With the controlled
				// unit at y 0 and this object at y 0.3, the grid sits at local -0.2.
				float height2 = Data.ctrlTarget.transform.position.y - myLoc.y + 0.1f;			
				vertices[i].y = height2;
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}
	
	//调整有规则形状大小
	void ScaleProjector(Vector2 v2){			
		
		Vector3 tS = thisT.localScale;
		tS = new Vector3(v2.x, 1, v2.y);
		
		for(int i = 0; i < count; i ++)
		{
			Vector3 refP = Vector3.Scale(tS, vertices[i]);
			refP = new Vector3(refP.x, 1, refP.z);
			ray[i].localPosition = refP;
		}
	}
	
	//创建格形图形
	void BuildMesh(){
		
		//属性
		vertices = new Vector3[count];				//顶点
		uv = new Vector2[count];
		normals = new Vector3[count];
		ray = new Transform[count];
			
		for(int i = 0; i < accuracy; i++)
		{
			for(int j = 0; j < accuracy; j++)
			{
				//平滑过的浮点x与z坐标
				float x = Mathf.Lerp(-1f, 1f, 1f / (accuracy -1) * i);			
				float z = Mathf.Lerp(-1f, 1f, 1f / (accuracy -1) * j);			
				
				int var = j + accuracy * i;
				
				// Subtracting pviot shifts the whole grid, so a point other than its centre sits
				// at this object's origin.
				vertices[var] = new Vector3(x, 0, z) - pviot;
				uv[var] = new Vector2((i * 1f) / (accuracy - 1), (j * 1f) / (accuracy -1));
				normals[var] = Vector3.up;
				
				GameObject go = new GameObject(string.Empty);		//创建一个射线装子物体上去，以后射线看成矢量
				ray[var] = go.transform;								//对游戏当前目标网咯进行射线投影
				ray[var].parent = transform;
				ray[var].localPosition = vertices[var] + Vector3.up;
			}
		}
			
		List<int> rows = new List<int>();					//这个用来组织三角面
		for(int i = 1; i < accuracy; i ++)
		{
			for(int j = 0; j < accuracy -1; j ++)
			{
				// Each cell gets two triangles, A X C and A B X, which gives 2(accuracy-1)²
				// triangles in all.
				int A = j + (i - 1) * accuracy;
				int B = j + 1 + (i - 1) * accuracy;
				int C = j + i * accuracy; 
				int X = C + 1;
				rows.Add(A);
				rows.Add(X);
				rows.Add(C);
				rows.Add(A);
				rows.Add(B);
				rows.Add(X);
			}
		}
		triangles = new int[rows.Count];
		rows.CopyTo(triangles);
		
		//为图形创建网格对象，赋值

		mesh = new Mesh();
		mesh.name = "select";
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.normals = normals;
		mesh.RecalculateBounds();
			
		MeshFilter mF = GetComponent<MeshFilter>();
		mF.mesh = mesh;
	}
	
}
