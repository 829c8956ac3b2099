/*
 * Checks localisation: the result text follows the device language read from CHESS_DEVICE_LANGUAGE
 * at start, and the language helper components switch only to languages the localisation knows.
 * The parameter, bundle, coroutine and language-toggle helpers work while their objects live.
 * Components are added to bare GameObjects and driven by the host's frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

public class LanguageTests
{
	[Theory]
	[InlineData("French (France)", "Vous avez gagné ! / Voulez-vous continuer la partie ?")]
	[InlineData("English (United States)", "You Win!! / Do You want to continue the game?")]
	public void TheResultSpeaksTheDeviceLanguage(string device, string text)
	{
		using (Driver d = new Driver())
		{
			// The variable is cleared in finally, so only this restart sees it and later starts
			// get the default.
			System.Environment.SetEnvironmentVariable("CHESS_DEVICE_LANGUAGE", device);
			try { d.Restart(); }
			finally { System.Environment.SetEnvironmentVariable("CHESS_DEVICE_LANGUAGE", null); }
			d.SaveMateInOne();
			// Resumes the saved mate in one and plays d1-h5 to reach the result popup.
			d.Do("Play", "Yes", "d1", "h5");
			Assert.Contains("Popup ViewResult", d.Screen);
			Assert.Contains(text, d.Screen);
		}
	}

	static IEnumerator Mark(List<string> log, string what)
	{
		// Waiting one frame before logging keeps the log empty until the host runs frames.
		yield return null;
		log.Add(what);
	}

	[Fact]
	public void TheLanguageHelpersSwitchToKnownLanguagesOnly()
	{
		using (Driver d = new Driver())
		{
			GameObject go = new GameObject("helpers");
			tk2dChangeLanguage tk2d = go.AddComponent<tk2dChangeLanguage>();
			tk2d.SetLanguage_French();
			// Klingon is unknown, so French stays.
			tk2d.SetLanguage("Klingon");
			Assert.Equal("French", LocalizationManager.CurrentLanguage);

			dfSetLanguage df = go.AddComponent<dfSetLanguage>();
			SimpleButton button = go.AddComponent<SimpleButton>();
			df.Language = "Spanish";
			// The button's release applies the language set on dfSetLanguage.
			button.OnMouseUp();
			df.Language = "Klingon";
			button.OnMouseUp();
			Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);

			new EventCallback { Target = tk2d, MethodName = "SetLanguage_French" }.Execute();
			Assert.Equal("French", LocalizationManager.CurrentLanguage);
			Localize.MainTranslation = "{PLAYER_COLOR} plays";
			go.AddComponent<CallbackNotification>().OnModifyLocalization();
			// With French current, the PLAYER_COLOR parameter is expected to read Rouge.
			Assert.Equal("Rouge plays", Localize.MainTranslation);

			GameObject popup = new GameObject("popup");
			UIPopupList list = popup.AddComponent<UIPopupList>();
			popup.AddComponent<LanguagePopup>().Source = popup.AddComponent<LanguageSource>();
			// Running the frames lets LanguagePopup fill the list from its source and select the
			// current language.
			d.Host.RunUntilIdle();
			Assert.Equal(new[] { "English", "French", "Spanish" }, list.items);
			Assert.Equal("French", list.value);
			list.value = "Spanish";
			Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
		}
	}

	[Fact]
	public void TheParameterBundleAndCoroutineHelpersServeWhileAlive()
	{
		using (Driver d = new Driver())
		{
			GameObject go = new GameObject("helpers");
			GlobalParametersExample parameters = go.AddComponent<GlobalParametersExample>();
			// An unknown name gives null.
			Assert.Equal(new[] { "Morgan", "5", null }, new[] { "WINNER", "NUM PLAYERS", "LOSER" }.Select(parameters.GetParameterValue));

			RegisterBundlesManager bundles = go.AddComponent<RegisterBundlesManager>();
			Assert.Contains(bundles, ResourceManager.pInstance.mBundleManagers);
			bundles.enabled = false;
			Assert.DoesNotContain(bundles, ResourceManager.pInstance.mBundleManagers);

			List<string> log = new List<string>();
			I2.CoroutineManager.Start(Mark(log, "I2"));
			I2.Loc.CoroutineManager.pInstance.StartCoroutine(Mark(log, "Loc"));
			foreach (MonoBehaviour runner in new MonoBehaviour[] { d.Find<I2.CoroutineManager>(), I2.Loc.CoroutineManager.pInstance })
				Assert.Equal(HideFlags.HideAndDontSave, runner.gameObject.hideFlags);
			Assert.Empty(log);
			d.Host.RunUntilIdle();
			Assert.Equal(new[] { "I2", "Loc" }, log);
		}
	}

	[Fact]
	public void ToggleLanguageMovesToTheNextLanguageEveryThreeSeconds()
	{
		using (Driver d = new Driver())
		{
			new GameObject("toggle").AddComponent<ToggleLanguage>();
			// 3.05 seconds is just past one three-second step: English to French, then French to
			// Spanish.
			d.Host.Wait(3.05);
			Assert.Equal("French", LocalizationManager.CurrentLanguage);
			d.Host.Wait(3.05);
			Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
		}
	}
}
