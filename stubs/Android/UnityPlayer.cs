// Stand-in for the game's Android side, com.unity3d.player.UnityPlayer and its current activity,
// not the Java code: ads, analytics, the ranking sign-in and billing services are not rebuilt.
// Each call is recorded for the host's screen, and answers come back as the Java side sends
// them, through UnitySendMessage to an object of the scene at the next frame.
using System;
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

		/// <summary>Delivers a message to the named object on the next frame.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			Engine.Post(() =>
			{
				GameObject target = GameObject.Find(objectName);
				if (target != null) target.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
			});
		}
	}

	public class UnityPlayerActivity
	{
		/// <summary>The device's language, set from CHESS_DEVICE_LANGUAGE at each start.</summary>
		public static string DeviceLanguage;
		/// <summary>The store's answer to the ad-removal purchase. Nothing but a test's own call sets it.</summary>
		public static bool AdRemovalPurchased;

		static UnityPlayerActivity()
		{
			Restart();
			Engine.Resetting += Restart;
		}

		static void Restart()
		{
			DeviceLanguage = Environment.GetEnvironmentVariable("CHESS_DEVICE_LANGUAGE") ?? "English (United States)";
			AdRemovalPurchased = false;
		}

		public string getLocalizableString(string unused) { return DeviceLanguage; }

		public void showTopBanner(string unused) { Engine.Report("top banner shown"); }
		public void showCenterBanner(string unused) { Engine.Report("centre banner shown"); }
		public void hiddenCenterBanner(string unused) { Engine.Report("centre banner hidden"); }
		public void showFullBanner(string unused) { Engine.Report("full-screen ad shown"); }
		public void googleAnalytics(string screenName) { Engine.Report("analytics: screen " + screenName); }

		/// <summary>Signs in, sends the score and shows the ranking; the view closes at once here.</summary>
		public void addRankingView(string score)
		{
			Engine.Report("ranking: score " + score + " sent, ranking view closed");
			UnityPlayer.UnitySendMessage("MainMenuScene", "FinishRanking", score);
		}

		/// <summary>Asks the store for the ad removal; the answer is "true" only once it is paid.</summary>
		public void removeAD(string unused)
		{
			string paid = AdRemovalPurchased ? "true" : "false";
			Engine.Report("purchase asked: remove ads, answer " + paid);
			UnityPlayer.UnitySendMessage("MainMenuScene", "FinishRemoveAD", paid);
		}
	}
}
