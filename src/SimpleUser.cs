/// <summary>
/// Holds a user's ID, display name, URI and weekly high score, all fixed at construction; only
/// ContestListOrder changes later, through ResetContestlistorder, and it starts at 0.
/// </summary>
public class SimpleUser
{
    public SimpleUser(int userID, string displayname, string uri, double Weekhighscore)
    {
        UserID = userID;
        UserName = displayname;
        UserUri = uri;
        WeekHighScore = Weekhighscore;
    }

    public int UserID { get; private set; }
    public string UserName { get; private set; }
    public string UserUri { get; private set; }
    public double WeekHighScore { get; private set; }
    public int ContestListOrder { get; private set; }

    public void ResetContestlistorder(int i)
    {
        this.ContestListOrder = i;
    }
}
