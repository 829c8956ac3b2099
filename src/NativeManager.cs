/*
 * Calls named Java methods on the current Android activity, which Init fetches once from
 * UnityPlayer. The other methods all need Init to have run first, because activity is unset until
 * then. Calls without a payload pass an empty string.
 */
using UnityEngine;
using System.Collections.Generic;


public class NativeManager : Singleton<NativeManager>
{
	AndroidJavaObject activity;
	
	public override void Init() 
	{
		AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public string GetLocalizableString()
	{
		string lang = "English (United States)"; //All Languages List
		lang = activity.Call<string>("getLocalizableString", string.Empty);
		return lang;
	}

	public void ShowTopBanner()
	{
		activity.Call("showTopBanner", string.Empty);
	}
	
	public void ShowCenterBanner()
	{
		activity.Call("showCenterBanner", string.Empty);
	}

	public void HiddenCenterBanner()
	{
		activity.Call("hiddenCenterBanner", string.Empty);
	}

	public void ShowFullBanner()
	{
		activity.Call("showFullBanner", string.Empty);
	}

	public void GoogleAnalytics( string msg )
	{
		activity.Call("googleAnalytics", msg );
	}

	public void RankingView()
	{
		// The win count goes to the native side as its decimal string, after ViewActivity adds
		// another view.
		string str = Singleton<GameDataManager>.Instance.gameWinCount.ToString ();
		ViewActivity.SharedViewActivity.AddView ();
		activity.Call ( "addRankingView", str );

	}



	public void RemoveAD()
	{
		ViewActivity.SharedViewActivity.AddView ();
		activity.Call ( "removeAD", string.Empty );
	}

	public string GetRemoveAD()
	{
		// Returns the fixed string false without calling the native side.
		string ret = "false";
		return ret;
	}

}
