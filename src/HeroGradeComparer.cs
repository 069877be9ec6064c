using System.Collections;
using System.Collections.Generic;

///<summary>
///Compare two hero by grade.
///</summary>
public class HeroGradeComparer : IComparer<HeroInfo> {
	/// <summary>
	/// Ascending by grade; null entries throw.
	/// </summary>
	public int Compare (HeroInfo a, HeroInfo b)
	{
		return a.HeroGrade.CompareTo (b.HeroGrade);
	}
}
