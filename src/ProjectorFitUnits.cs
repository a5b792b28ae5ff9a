/*
 * Builds an 8 by 8 grid mesh across local x and z from -1 to 1, with an empty child one unit above
 * each vertex. The grid is draped over whatever each child's downward ray hits on layer 9, and
 * vertices whose ray misses take the controlled unit's height. Start builds the mesh and projects
 * it once; Update reprojects only after this object moves or turns.
 */
using UnityEngine;
using System.Collections.Generic;

//单元控制光环地面，没有光环也能实现，之前的光环和控制器是透明的，现在是物体黑影

public class ProjectorFitUnits : MonoBehaviour {
	
	//属性
	private int accuracy = 8;
	private Vector3[] vertices;
	private Vector2[] uv;
	private Vector3[] normals;
	private int[] triangles;
	private Transform[] ray;
	private Mesh mesh;
	private int count;
	private Transform thisT;
	private Vector3 lastLoc;
	private Vector3 lastEuler;
	
	void Start () {
		
		count = accuracy * accuracy;			
		thisT = transform;
		lastLoc = thisT.position;
		lastEuler = thisT.eulerAngles;
		BuildMesh();								//创建mesh
		OnProjector();								//在网格上投影
	}
	
	
	void Update () {
		
		//当坐标和角度没有改变时不更新
		if(lastLoc == transform.position && lastEuler == transform.eulerAngles)
			return;
		
		OnProjector();						//投影物点进行更新
		lastLoc = thisT.position;
		lastEuler = thisT.eulerAngles;
		
	}
	
	//投影物
	void OnProjector(){
		
		Vector3 myLoc = thisT.position;										
		
		for(int i = 0; i < count; i ++)			//每次调用网格就创建射线检测碰撞
		{
			Vector3 direction = ray[i].TransformDirection(-Vector3.up);
			RaycastHit hit;

			LayerMask unitLay = 1 << 9; 
			if(Physics.Raycast (ray[i].position, direction, out hit, Mathf.Infinity, unitLay))		//检测网格射线插入unit碰撞
			{
				// Each hit sets the vertex to the hit height relative to this object plus 0.1, so
				// the mesh sits just above the surface. For example, a hit at y 2 under an object
				// at y 1.5 gives 0.6.
				float height = hit.point.y - myLoc.y + 0.1f;
				vertices[i].y = height;
			}
			else
			{
				float height2 = Data.ctrlTarget.transform.position.y - myLoc.y + 0.1f;
				vertices[i].y = height2;
			}
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateBounds();		//重新计算包围盒
	}
	
	void ScaleProjector(Vector2 v2){			//用于重新设定投影大小
		
		Vector3 tS = thisT.localScale;
		tS = new Vector3(v2.x, 1, v2.y);
		
		for(int i = 0; i < count; i ++)
		{
			Vector3 refP = Vector3.Scale(tS, vertices[i]);
			refP = new Vector3(refP.x, 1, refP.z);
			ray[i].localPosition = refP;
		}
	}
	
	//生产mesh
	void BuildMesh(){
		
		vertices = new Vector3[count];				//顶点
		uv = new Vector2[count];
		normals = new Vector3[count];
		ray = new Transform[count];
			
		for(int i = 0; i < accuracy; i++)
		{
			for(int j = 0; j < accuracy; j++)
			{
				// Lerp steps of 1/(accuracy-1) place vertex i,j at x = -1 + 2i/7 and z = -1 +
				// 2j/7. The index j + 8i therefore moves fastest along z.
				float x = Mathf.Lerp(-1f, 1f, 1f / (accuracy -1) * i);			
				float z = Mathf.Lerp(-1f, 1f, 1f / (accuracy -1) * j);			
				
				int var = j + accuracy * i;
				
				vertices[var] = new Vector3(x, 0, z);
				uv[var] = new Vector2((i * 1f) / (accuracy - 1), (j * 1f) / (accuracy -1));
				normals[var] = Vector3.up;
				
				GameObject go = new GameObject(var.ToString());				//新建射线子物体
				ray[var] = go.transform;
				ray[var].parent = transform;
				ray[var].localPosition = vertices[var] + Vector3.up;
			}
		}
			
		List<int> rows = new List<int>();					//三角形追踪
		for(int i = 1; i < accuracy; i ++)
		{
			for(int j = 0; j < accuracy -1; j ++)
			{
				// Each cell between rows i-1 and i gives two triangles, A X C and A B X, where B
				// and X are the next vertices along z. The 7 by 7 cells make 98 triangles.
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
		
		mesh = new Mesh();
		mesh.name = "fitUnits";
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.normals = normals;
		mesh.RecalculateBounds();	//重新计算包围盒
			
		MeshFilter mF = GetComponent<MeshFilter>();
		mF.mesh = mesh;
	}
	
}
