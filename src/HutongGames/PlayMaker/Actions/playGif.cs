/*
 * PlayMaker action that, on entering its state, asks Android to open the file at myPath in an
 * outside viewer through a VIEW intent, then finishes at once. The file's type is set to GIF or
 * MP4 from its path.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	
	[ActionCategory(ActionCategory.Level)]
	
	public class playGif : FsmStateAction
	{
		public FsmString myPath;

		
		public override void OnEnter()
		{
			openUrl();
			// Runs whether or not the launch worked; the bool result is discarded.
			Finish();
		}
		public bool  openUrl()
		{
				// 실행시킬 인텐트 정의
				AndroidJavaObject Intent = new AndroidJavaObject("android.content.Intent", new object[]{ "android.intent.action.VIEW" });

				// 이미지 경로 정의
				AndroidJavaClass Uri;
				AndroidJavaObject UriInstance;
				Uri = new AndroidJavaClass("android.net.Uri");
				UriInstance = Uri.CallStatic<AndroidJavaObject>("parse", new object[]{ "file://"+myPath.Value });

				// Case-sensitive substring test on the whole path, so "/x/gifs/a.mp4" is tagged
				// image/gif.
				if(myPath.Value.Contains("gif")){
				// 인텐트 타입 지정
				Intent.Call<AndroidJavaObject>("setDataAndType", new object[]{ UriInstance, "image/gif" });
				}else{
				Intent.Call<AndroidJavaObject>("setDataAndType", new object[]{ UriInstance, "video/mp4" });
				}


				// 현재 액티비티 가져오기
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

					// Only the launch is caught; errors in the earlier Java calls propagate out of
					// OnEnter.
					try{

						currentActivity.Call("startActivity", new object[]{ Intent });

						return true;

					}catch(Exception){
						return false;
					}

		}
		
	}
}
