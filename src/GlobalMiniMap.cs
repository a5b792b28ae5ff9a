/*
 * Renders the attached camera once into a 512 by 512 texture and saves it as miniMap.png under the
 * loaded scene's folder in Resources/levelData, then destroys its own object.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GlobalMiniMap : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(CaptureMiniMap());
	}

	private IEnumerator CaptureMiniMap()
	{
		yield return new WaitForEndOfFrame();
		int resWidth = 512;
		int resHeight = 512;

		//ČË¶ÓŔŕ
		RenderTexture camRender= new RenderTexture(resWidth, resHeight, 24);

		camera.targetTexture = camRender;
		RenderTexture.active = camRender;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

		camera.Render();

		// ReadPixels copies from RenderTexture.active, so the render texture must be active before
		// this call and released only afterwards.
		screenShot.ReadPixels(camera.pixelRect, 0, 0);

		camera.targetTexture = null;
		RenderTexture.active = null;

		Destroy(camRender);

		byte[] bytes = screenShot.EncodeToPNG();

		string path = Application.dataPath+"/Resources/levelData/"+Application.loadedLevelName+"/miniMap.png";

		File.WriteAllBytes(path, bytes);
		Destroy(gameObject);
	}
}
