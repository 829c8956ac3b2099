/*
 * When a main translation is set, replaces the {PLAYER_COLOR} placeholder in it with the
 * translation of the Color/Red term.
 */
using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
	public class CallbackNotification : MonoBehaviour 
	{
		public void OnModifyLocalization()
		{
			if (string.IsNullOrEmpty(Localize.MainTranslation))
				return;

			string Color = LocalizationManager.GetTermTranslation("Color/Red");
			Localize.MainTranslation = Localize.MainTranslation.Replace ("{PLAYER_COLOR}", Color);
		}
	}
}
