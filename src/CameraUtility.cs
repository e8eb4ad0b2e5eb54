/*
 * Letterboxes the 640×1136 design onto any screen and records the design-to-screen scale. It moves
 * the main camera between fixed per-scene positions on one shared layout. Follow objects are
 * carried along, keeping their offsets from the first layout.
 */
using UnityEngine;
using SylaRiaFramework;
using System.Collections.Generic;

public class CameraUtility : MonoBehaviour {
	#region Camera
	// シーンの基準サイズ
	public static float gameScreenWidth  = 640f;
	public static float gameScreenHeight = 1136f;

	// 基準サイズから画面サイズに拡縮した際の倍率
	public static float resolutionScale = -1f;	
	public static CameraUtility instance;

	private int fixWidth;     // 現在の画面サイズ
	private int fixHeight;    // 現在の画面サイズ
	private Camera fixedCamera;
	/// <summary>
	/// If false, the design width and height swap.
	/// </summary>
	private bool portrait = true;    // TRUEが縦画面、FALSEが横画面

	private void Awake(){
		if( instance != null )
		{
			Destroy( this.gameObject );
			return;
		}
		instance = this;
		DontDestroyOnLoad( this.gameObject );
		// 初期サイズの取得
		fixWidth = Screen.width;
		fixHeight = Screen.height;

		// カメラ設定
		float w = portrait ? gameScreenWidth : gameScreenHeight;
		float h = portrait ? gameScreenHeight : gameScreenWidth;

		fixedCamera = GetComponent<Camera>();
		fixedCamera.rect = calc_aspect (w, h, out resolutionScale);
	}
	
	// Aspectの計算
	private Rect calc_aspect(float width , float height , out float res_scale){
		float gameAspect = gameScreenWidth / gameScreenHeight;
		float screenAspect = (float)Screen.width / Screen.height;
		// f is the screen aspect over the design aspect. For a 640×960 screen, f = 0.667/0.563 ≈
		// 1.18, so the view is 0.845 wide at x ≈ 0.078, with scale 960/1136 ≈ 0.845. When f < 1,
		// bars go top and bottom instead and the scale uses the width.
		float f = screenAspect / gameAspect;
		
		// ビューポートを求める
		Rect r = new Rect (0.0f, 0.0f, 1.0f, 1.0f);
		if (1.0f > f) {
			r.x = 0;
			r.width  = 1.0f;
			r.y      = (1.0f - f) / 2.0f;
			r.height = f;
			res_scale = Screen.width / width;
		} else {
			f = 1.0f / f;
			r.x = (1.0f - f) / 2.0f;
			r.width  = f;
			r.y      = 0;
			r.height = 1.0f;
			res_scale = Screen.height / height;
		}
		
		return r;
	}
	#endregion

	public Dictionary<string,Vector3> scenePos;
	public GameObject[] followObj ;
	private string oldScene;
	private Vector3[] followObjPos;

	// Runs once the scene has set followObj.
	void Start(){
		SceneInit();
	}

	void SceneInit(){
		// Places the camera at the centre of each design-sized area, at z −15.
		Vector3 ofs = new Vector3 (gameScreenWidth/2, -gameScreenHeight/2, -15);
		scenePos = new Dictionary<string, Vector3>();
		scenePos.Add ("HomeScene",new Vector3(0,0,0) + ofs);
		scenePos.Add ("ShopScene",new Vector3(1300,-1940,0) + ofs);
		scenePos.Add ("HistoryScene",new Vector3(2600,-3880,0) + ofs);
		scenePos.Add ("StoryModeScene",new Vector3(3900,-5850,0) + ofs);
		scenePos.Add ("LoadingScene",new Vector3(5200,-7820,0) + ofs);
		followObjPos = new Vector3[followObj.Length];
		for(int i=0;i<followObj.Length;i++){
			if(followObj[i] == null){
				// A null entry gets a default base position.
				followObjPos[i] = new Vector3(320,-480,-14);
			}
			else
				followObjPos[i] = followObj [i].transform.position;
		}
	}
	
	/// <summary>
	/// Does nothing for the current scene; an unknown name throws KeyNotFoundException. Each follow
	/// object goes to the scene position plus its saved position, shifted by (−320, +480).
	/// </summary>
	public void SceneTrans(string nextScene){
		if(App.sceneName != nextScene){
			oldScene = App.sceneName;
			App.sceneName = nextScene;
			Camera.main.transform.position = scenePos [nextScene];
			for( int i=0;i<followObj.Length;i++){
				if(followObj[i] == null)
					continue;
				Vector3 pos = Vector3.zero;
				pos.x =  scenePos [nextScene].x + followObjPos[i].x - 320;
				pos.y =  scenePos [nextScene].y + followObjPos[i].y + 480;
				pos.z = followObjPos[i].z;
				followObj [i].transform.position = pos;
			}
		}
	}
	/// <summary>
	/// Returns to the scene left last; two calls in a row swap between the same two scenes.
	/// </summary>
	public void BackTrans() {
		SceneTrans (oldScene);
	}
}
