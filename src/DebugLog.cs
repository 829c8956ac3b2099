using UnityEngine;

public class DebugLog
{
    /// <summary>
    /// 表示の状態
    /// : true = ON, false = OFF
    /// </summary>
	public static bool state = false;
	/// <summary>
	/// ログ表示
	/// </summary>
	/// <param name="msg">Message.</param>
    public static void Log( string msg )
    {
        // Logging is off unless state is set to true; when off, messages are dropped.
        if (state)
        {
            Debug.Log(msg);
        }
    }
    /// <summary>
    /// Logs the error.
	/// エラー表示
    /// </summary>
    /// <param name="msg">Message.</param>
    public static void LogError(string msg)
    {
        if (state)
        {
            Debug.LogError(msg);
        }
    }
}
