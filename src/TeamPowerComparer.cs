/*
 * Orders User objects by ascending TeamPower using CompareTo.
 */
using System.Collections.Generic;

public class TeamPowerComparer : IComparer<User>
{
    public int Compare(User a, User b)
    {
        return a.TeamPower.CompareTo(b.TeamPower);
    }
}
