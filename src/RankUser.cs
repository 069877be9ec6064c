/*
 * Holds one leaderboard row as built by RankManager. All values are set together through
 * AssignRankUserInfo, and RankValue is the 1-based position given by the list that created the
 * row.
 */
using System;

public class RankUser {
    public RankUser() {
    }

    public String DisplayName { get; private set; }
    public int TotolHeroNumber { get; private set; }
    public double TeamPower { get; private set; }
    public int HighScore { get; private set; }
    public int Zodiac { get; private set; }
    public int RankValue { get; private set; }
    public int HeadIconID { get; private set; }

    public void AssignRankUserInfo(String displayName, int totalHeroNumber, double teamPower, int highScore, int zodiac, int rankValue,int headIconID) {
        DisplayName = displayName;
        TotolHeroNumber = totalHeroNumber;
        TeamPower = teamPower;
        HighScore = highScore;
        Zodiac = zodiac;
        RankValue = rankValue;
        HeadIconID = headIconID;
    }
}
