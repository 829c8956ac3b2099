// Stand-in for the PlayerPrefsX helper, not the helper itself: long values kept over PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString()); }

	public static long GetLong(string key, long defaultValue = 0)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, null), out value) ? value : defaultValue;
	}
}
