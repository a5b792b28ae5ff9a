/*
 * Turns a top-down camera's output into a round image on a GUITexture. CountCircle sizes the
 * camera and texture to the icon and records every pixel outside the inscribed circle. After each
 * render the frame is copied into the texture and those pixels are cleared, so CountCircle must
 * run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RaderTexture : MonoBehaviour {

	private int size;
	private int pixelSize;
	private int[] xPixel;
	private int[] yPixel;
	private Texture2D rTexture;

	private Vector3 eulerAngle = new Vector3(90,0,0);
	private Transform thisT;

	public void CountCircle (GUITexture showIcon) {
		thisT = transform;
		pixelSize = (int)showIcon.pixelInset.width;
		rTexture = new Texture2D (pixelSize, pixelSize, TextureFormat.ASTC_RGB_4x4, false);
			
		List<int> tempX = new List<int> ();
		List<int> tempY =new List<int> ();
	
		camera.pixelRect = new Rect (0, 0, pixelSize, pixelSize);
		rTexture = new Texture2D (pixelSize, pixelSize);
		for (int x = 0; x < rTexture.width; x ++) {
			for(int y = 0; y < rTexture.height; y ++) {
				// For example, at 100 pixels the center is (50,50) and corner (0,0) lies about
				// 70.7 away, beyond 50, so it is cleared.
				float d = Vector2.Distance(new Vector2(x, y), new Vector2((rTexture.width / 2), (rTexture.width / 2)));
				if (d > pixelSize/2) {
					tempX.Add(x);
					tempY.Add(y);
				}
			}
		}
		
		size = tempX.Count;	

		xPixel = new int[size];
		tempX.CopyTo (xPixel);
		yPixel = new int[size];
		tempY.CopyTo (yPixel);
		
		showIcon.texture = rTexture;
	}

	void OnPreRender () {
		// Pins the camera looking straight down before each render.
		if (thisT.eulerAngles != eulerAngle) {
			thisT.eulerAngles = eulerAngle;
		}
	}

	void OnPostRender () {
		rTexture.ReadPixels (camera.pixelRect, 0, 0);
		for (int i = 0; i < size; i++) {
			rTexture.SetPixel (xPixel [i], yPixel [i], Color.clear);
		}

		rTexture.wrapMode = TextureWrapMode.Repeat;
		
		rTexture.Apply ();

	}
}
