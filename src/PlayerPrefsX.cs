/*
 * Wraps Unity PlayerPrefs to add bools, doubles, Vector3, arrays and DateTime. Bools are saved as
 * ints. Other extra types are saved as text: numeric arrays are joined with '|', and string arrays
 * use a chosen character or '\n'. The default-taking getters return the default only when the key
 * is missing. Stored text that cannot be converted still goes through the normal parse path.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// player prefs extension, with bool, int, string, double, array, datetime..
/// </summary>
public static class PlayerPrefsX
{
	public static void Save()
	{
		PlayerPrefs.Save();
	}
	public static void ResetAllData()
	{
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// Saves 1 or 0. Both branches return true.
	/// </summary>
	public static bool SetBool (string key, bool value)
	{
		if (value) {
			PlayerPrefs.SetInt (key, 1);
			return true;
		} else {
			PlayerPrefs.SetInt (key, 0);
			return true;
		}
	}

	public static bool GetBool (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			int value = PlayerPrefs.GetInt (key);
			// Only a stored 1 reads as true. Any other int, or a missing key, gives false.
			bool result = value == 1 ? true : false;
			return result;
		}
		return false;
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public static int GetInt (string key)
	{
		// A missing key gives PlayerPrefs' default of 0.
		return PlayerPrefs.GetInt (key);
	}

	public static int GetInt (string key, int defaultValue)
	{
		if (PlayerPrefs.HasKey (key)) {
			return PlayerPrefs.GetInt (key);
		}
		return defaultValue;
	}

	public static void SetFloat (string key, float value)
	{
		PlayerPrefs.SetFloat (key, value);
	}

	public static float GetFloat (string key)
	{
		return PlayerPrefs.GetFloat (key);
	}

	public static void SetString (string key, string value)
	{
		PlayerPrefs.SetString (key, value);
	}

	public static string GetString (string key)
	{
		return PlayerPrefs.GetString (key);
	}

	public static string GetString (string key, string defaultValue)
	{
		if (PlayerPrefs.HasKey (key)) {
			return PlayerPrefs.GetString (key);
		}
		return defaultValue;
	}

	public static void SetDouble (string key, double value)
	{
		// Saved as text through double.ToString in the current culture.
		string saveString = value.ToString ();
		PlayerPrefs.SetString (key, saveString);
	}

	public static double GetDouble (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string value = PlayerPrefs.GetString (key);
			// ParseDouble returns double.MinValue for text it cannot parse. That is the same value
			// given for a missing key, so callers cannot tell the two cases apart.
			double number = FileHelper.ParseDouble (value);
			return number;
		} else {
			Debuger.Log ("key: " + key + "not found when get double");
			return double.MinValue;
		}
	}

	public static double GetDouble (string key, double defaultValue)
	{
		if (PlayerPrefs.HasKey (key)) {
			string value = PlayerPrefs.GetString (key);
			// The default applies only when the key is missing. Unparsable text still gives
			// double.MinValue.
			double number = FileHelper.ParseDouble (value);
			return number;
		} else {
			Debuger.Log ("key: " + key + "not found when get double, return default value :" + defaultValue);
			return defaultValue;
		}
	}

	public static bool SetVector3 (string key, Vector3 vector)
	{
		// Saved as "x|y|z".
		return SetFloatArray (key, new float[]{vector.x, vector.y, vector.z});
	}

	public static Vector3 GetVector3 (string key)
	{
		float[] array = GetFloatArray (key);
		// A missing key returns an empty array, and therefore Vector3.zero.
		if (array.Length < 3) {
			return Vector3.zero;
		}

		return new Vector3 (array [0], array [1], array [2]);
	}

	#region array

	public static bool SetBoolArray (string key, params bool[] boolArray)
	{
		// An empty array writes nothing and returns false. GetBoolArray cannot rebuild an empty
		// array.
		if (boolArray.Length == 0) {
			return false;
		}
		StringBuilder builder = new StringBuilder ();
		for (int i = 0; i < boolArray.Length-1; i++) {
			// Bools are appended as "True" or "False". For example, {true, false} is saved as
			// "True|False".
			builder.Append (boolArray [i]).Append ("|");
		}
		builder.Append(boolArray[boolArray.Length-1]);
		try {
			// Any exception from SetString is reported as false.
			PlayerPrefs.SetString (key, builder.ToString ());
		} catch (Exception) {
			return false;
		}

		return true;
	}

	public static bool[] GetBoolArray (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string[] tempArray = PlayerPrefs.GetString (key).Split ("|" [0]);
			bool[] boolArray = new bool[tempArray.Length];
			for (int i = 0; i < tempArray.Length; i++) {
				// Convert.ToBoolean throws on text other than "True" or "False", ignoring case.
				boolArray [i] = System.Convert.ToBoolean (tempArray [i]);
			}
			return boolArray;
		}
		return new bool[0];
	}

	public static bool[] GetBoolArray (string key, bool defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey (key)) {
			return GetBoolArray (key);
		}
		// Builds defaultSize copies of defaultValue. The default is never written to storage.
		bool[] result = new bool[defaultSize];
		for (int i = 0; i < defaultSize; i++) {
			result [i] = defaultValue;
		}
		return result;
	}

	public static bool SetIntArray (string key, params int[] intArray)
	{
		if (intArray.Length == 0) {
			return false;
		}
		StringBuilder builder = new StringBuilder ();
		for (int i = 0; i < intArray.Length-1; i++) {
			builder.Append (intArray [i]).Append ("|");
		}
		builder.Append(intArray[intArray.Length-1]);
		try {
			PlayerPrefs.SetString (key, builder.ToString ());
		} catch (Exception) {
			return false;
		}
		return true;
	}

	public static int[] GetIntArray (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string[] tempArray = PlayerPrefs.GetString (key).Split ("|" [0]);
			int[] intArray = new int[tempArray.Length];
			for (int i = 0; i < tempArray.Length; i++) {
				// Convert.ToInt32 throws on non-numeric parts, whereas ParseInt would give 0.
				intArray [i] = System.Convert.ToInt32 (tempArray [i]);
			}
			return intArray;
		} else {
			Debuger.Log ("key not found when get int array");
			return new int[0];
		}
	}

	public static int[] GetIntArray (string key, int defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey (key)) {
			return GetIntArray (key);
		}
		int[] result = new int[defaultSize];
		for (int i = 0; i < defaultSize; i++) {
			result [i] = defaultValue;
		}
		return result;
	}

	public static bool SetFloatArray (string key, params float[] floatArray)
	{
		if (floatArray.Length == 0) {
			return false;
		}
		StringBuilder builder = new StringBuilder ();
		for (int i = 0; i < floatArray.Length-1; i++) {
			builder.Append (floatArray [i]).Append ("|");
		}
		builder.Append(floatArray[floatArray.Length-1]);
		try {
			PlayerPrefs.SetString (key, builder.ToString ());
		} catch (Exception) {
			return false;
		}

		return true;
	}

	public static float[] GetFloatArray (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string[] tempArray = PlayerPrefs.GetString (key).Split ("|" [0]);
			float[] floatArray = new float[tempArray.Length];
			for (int i = 0; i < tempArray.Length; i++) {
				// Parses each part in the current culture, which is also the culture used when the
				// floats were written.
				floatArray [i] = System.Convert.ToSingle (tempArray [i]);
			}
			return floatArray;
		}
		return new float[0];
	}

	public static float[] GetFloatArray (string key, float defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey (key)) {
			return GetFloatArray (key);
		}
		float[] result = new float[defaultSize];
		for (int i = 0; i < defaultSize; i++) {
			result [i] = defaultValue;
		}
		return result;
	}

	public static bool SetStringArray (string key, char separator, params string[] stringArray)
	{
		if (stringArray.Length == 0) {
			return false;
		}

		try {
			// An entry containing the separator splits into extra entries on reading. For example,
			// {"a|b","c"} saved with '|' reads back as three entries.
			PlayerPrefs.SetString (key, string.Join (separator.ToString (), stringArray));
		} catch (Exception) {
			return false;
		}
		return true;
	}

	public static bool SetStringArray (string key, params string[] stringArray)
	{
		if (!SetStringArray (key, '\n', stringArray)) {
			return false;
		}
		return true;
	}

	//need explicit separator
	public static string[] GetStringArray (string key, char separator)
	{
		if (PlayerPrefs.HasKey (key)) {
			// The separator must match the one used when saving.
			return PlayerPrefs.GetString (key).Split (separator);
		}
		return new string[0];
	}
	//default separator is '\n'
	public static string[] GetStringArray (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			return PlayerPrefs.GetString (key).Split ('\n');
		}
		return new string[0];
	}

	public static string[] GetStringArray (string key, char separator, string defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey (key)) {
			return PlayerPrefs.GetString (key).Split (separator);
		}
		string[] result = new string[defaultSize];
		for (int i = 0; i < defaultSize; i++) {
			result [i] = defaultValue;
		}
		return result;
		
	}

	public static string[] GetStringArray (string key, string defaultValue, int defaultSize)
	{
		return GetStringArray (key, '\n', defaultValue, defaultSize);		
	}

	#endregion

	public static void SetDateTime (string key, DateTime value)
	{
		// Saved in the current culture's format. GetDateTime reads it back with the current
		// culture's parsing.
		string saveString = value.ToString ();
		PlayerPrefs.SetString (key, saveString);
	}

	public static DateTime GetDateTime (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string saveString = PlayerPrefs.GetString (key);
			DateTime saveTime;
			//try to parse datetime
			if (DateTime.TryParse (saveString, out saveTime)) {
				return saveTime;
			} else {
				Debuger.Log ("Fail to get datetime by key : " + key);
				return DateTime.MinValue;
			}
 		} else {
			Debuger.Log ("key:" + key + " not found when get datetime");
			return DateTime.MinValue;
		}
	}
}
