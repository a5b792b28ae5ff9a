/*
 * Steps an OracleImage through a series of indices and photographs each one with this object's
 * camera, saving it as a 128x128 PNG in Assets/Resources/OracleIcon. Each cycle lasts maxFrame
 * Update calls. On frame 1 the index is set and on frame 2 the image is asked to show it. On frame
 * maxFrame the shot is saved and count grows by interval, until count passes maxCount.
 */
using UnityEngine;
using System.IO;

public class PhotoOracle : MonoBehaviour {

	public GameObject oracleImage;	//预约
	public int count = 1;			//计数
	private int frame;				//帧数
	private OracleImage mono;
	
	//--------------------
	public int interval = 5;
	public string imageName = "oracleA1";
	public int maxCount = 63;
	private int maxFrame = 5;
	//---------------------------
	
	
	void Start () {
		
		mono = oracleImage.GetComponent<OracleImage>();

	}
	
	
	void Update () {
		
		// With the default values, count runs 1, 6, 11 and so on up to 61. Thirteen images are
		// saved, and then the component disables itself.
		if(count < maxCount + 1)
		{
			frame++;
			if(frame == maxFrame)			//每个大间隔后调用
			{
				CaptureMiniMap();			//截取预约图片
				count = count + interval;
				frame = 0;
			}
			else
			{
				if(frame == 1)				//第一帧后
				{
					mono.index = count;		
				}
				if(frame == 2)				//第二帧后
				{
					mono.OracleIndex(mono.index);	//传递更新并渲染了的预约图片
				}
			}
		}
		else
		{
			enabled = false;
		};
		
	}
	
	//截取相机画面
	void CaptureMiniMap()
	{
		int resWidth = 128;		//像素
		int resHeight = 128;	
		RenderTexture rt = new RenderTexture(resWidth,resHeight,24,RenderTextureFormat.ARGB32);
		camera.targetTexture = rt;
		RenderTexture.active = rt;
		Texture2D screenShot = new Texture2D(resWidth,resHeight,TextureFormat.RGBA32, false);
		camera.Render();
		screenShot.ReadPixels(camera.pixelRect,0,0);
		camera.targetTexture = null;
		RenderTexture.active = null;
		Object.Destroy(rt);
		byte[] bytes = screenShot.EncodeToPNG();
		string filename = Application.dataPath + "/Resources/OracleIcon/" + count.ToString() + "oracleA1.png";		//添加图片命名，图片对应index
		File.WriteAllBytes(filename, bytes);			//将相机渲染出的画面保存成图片
		Debug.Log(filename);
	}
}
