using UnityEngine;
using System.Text;

/// <summary>
/// a file help to load asset or convert string to enum or...
/// </summary>
public static class FileHelper
{
	/// <summary>
	/// read text file by row into a string array
	/// </summary>
	/// <returns>The text by row.</returns>
	/// <param name="resourceAsset">Resource asset.</param>
	public static string[] ReadTextByRow (TextAsset resourceAsset)
	{
		// Strips carriage returns so CRLF and LF files split the same way. A trailing newline
		// yields an empty last row.
		TextAsset ta = resourceAsset;
		if (ta != null) {
			string text = ta.text.Replace ("\r", string.Empty);
			return text.Split ('\n');
		}

		return null;
	}

	/// <summary>
	/// Returns 0 on bad input, which can't be told apart from a real 0.
	/// </summary>
	public static float ParseFloat (string inputString)
	{
		float result = 0;
		if (float.TryParse (inputString, out result)) {
			return result;
		} else {
			return 0;
		}
	}

	public static int ParseInt (string inputString)
	{
		int result = 0;
		if (int.TryParse (inputString, out result)) {
			return result;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Unlike the others, failure returns double.MinValue as a sentinel.
	/// </summary>
	public static double ParseDouble (string inputString)
	{
		double result = 0;
		if (double.TryParse (inputString, out result)) {
			return result;
		} else {
			return double.MinValue;
		}
	}

	/// <summary>
	/// Joins values with separator, e.g. {1,2,3} and "," gives "1,2,3". A null array throws.
	/// </summary>
	public static string GetStringFromIntArray (int[] array, string separator)
	{
		if (array.Length == 0) {
			Debuger.Log ("Empty array when builded to string");
			return string.Empty;	
		}
		StringBuilder builder =new StringBuilder();
		for(int i=0;i<array.Length-1;i++)
		{
		builder.Append (array [i]).Append(separator);		
 		}
		builder.Append(array[array.Length-1]);
		return builder.ToString();
	}

	public static int[] GetIntArrayFromString (string text, string separator)
	{	
		if (text == string.Empty) {
			Debuger.Log ("empty string when converting to int array");
			return new int[0];
		}
		// Only the first char of separator is used. Non-numeric parts throw FormatException.
		string[] strArray = text.Split (separator [0]);
		int[] intArray = new int[strArray.Length];
	
		for (int i = 0; i < strArray.Length; i++) {
			intArray [i] = System.Convert.ToInt32 (strArray [i]);
 		}
		return intArray;
	}
/// <summary>
/// get vector from specific string format, strvec = x+#+y+#+z
/// </summary>
/// <returns>The vector from string.</returns>
/// <param name="key">Key.</param>
	public static Vector3 GetVectorFromString (string key)
	{
		// Fewer than three '#' parts gives Vector3.zero; bad parts parse as 0.
		Vector3 vector = Vector3.zero;
		string[] strArray = key.Split ('#');
		if (strArray.Length >= 3) {
 		float	x = FileHelper.ParseFloat (strArray [0]);
 			float y = FileHelper.ParseFloat (strArray [1]);
 			float z = FileHelper.ParseFloat (strArray [2]);
			vector = new Vector3 (x, y, z);
		}
		return vector;
	}
}
