using UnityEngine;
using System.Collections;
using System;

public static class UIHelper
{
	/// <summary>
	/// Gets the screen X scale value.
	/// </summary>
	/// <returns>The screen X scale value.</returns>
	public static float GetScreenXScaleValue ()
	{
		// 1.0 at 16:9; a 4:3 screen gives 0.75.
		float currentScreenXYScale = (float)Screen.width / (float)Screen.height;
		//16.0/9
		float standardScreenXYScale = 16.0f / 9.0f;
		float standardScaleFactor = currentScreenXYScale / standardScreenXYScale;
		return standardScaleFactor;
	}

	public static string TimeFormat (double time)
	{
		// Fractions are dropped: 125.9 gives "2:05". Minutes are not capped at 59.
		int minute = (int)time / 60;
		int second = (int)time - minute * 60;
		if (second >= 10) {
			return minute + ":" + second;
		}
		return minute + ":0" + second;
	}

	/// <summary>
	/// Times the format H M.
	/// </summary>
	/// <returns>The format.</returns>
	/// <param name="time">Time.</param>
	public static string TimeFormatHMS (double time)
	{
		int allSeconds = (int)time;
		int hour = allSeconds / 3600;
		int minutes = (allSeconds - hour * 3600) / 60;
		int seconds = allSeconds - hour * 3600 - minutes * 60;
		
		
		// Hours keep growing past 99: 360000 s gives "100:00:00".
		string strHour = hour < 10 ? "0" + hour.ToString () : hour.ToString ();
		string strMinu = minutes < 10 ? "0" + minutes.ToString () : minutes.ToString ();
		string strSeco = seconds < 10 ? "0" + seconds.ToString () : seconds.ToString ();
		return strHour + ":" + strMinu + ":" + strSeco;
	}

	public static string FloatToPercentage (float value)
	{
		// Rounds to whole percent: 0.256 gives "26%".
		return (value * 100).ToString ("0") + "%";
	}

	public static string DoubleToPercentage (double value)
	{
		return (value * 100).ToString ("0") + "%";
	}

	/// <summary>
	/// Gets the adjust value, adjust the screen by current resolution,give a contract value.
	/// </summary>
	/// <returns>The adjust value.</returns>
	/// <param name="valueIn16to9">Value in16to9.</param>
	/// <param name="valueIn4to3">Value in4to3.</param>
	public static float GetAdjustValue (float valueIn16to9, float valueIn4to3)
	{
		//0.44444-> 16/9 - 4/3
		float screen = (float)Screen.currentResolution.width / (float)Screen.currentResolution.height;
		// Line through (4/3, valueIn4to3) and (16/9, valueIn16to9), evaluated at the current
		// aspect. E.g. 100 at 16:9 and 80 at 4:3 give 90 at about 1.556. Uses the monitor
		// resolution, not the window.
		float scaleFactorX = (valueIn16to9 - valueIn4to3) / 0.44444444f;
		float scaleFactorY = valueIn4to3 - scaleFactorX * 4 / 3;
		float result = scaleFactorX * screen + scaleFactorY;
		return result;
	}

	public static float GetUIScaleValue (Transform obj)
	{
		float value = obj.localScale.x;		
		Transform parent = obj.parent;
		// The object must sit under an object named "UIRoot"; otherwise parent becomes null and
		// this throws.
		while (parent.gameObject.name != "UIRoot") {
			value *= parent.localScale.x;
			parent = parent.parent;
		}
		return value;		
	}

	/// <summary>
	/// Run as a coroutine; the callback fires after the frame has rendered, once UI layout has
	/// settled.
	/// </summary>
	public static IEnumerator FrameEndUIAdjust(Action Function)
	{
		yield return new WaitForEndOfFrame();
		Function.Invoke();
	}
}
