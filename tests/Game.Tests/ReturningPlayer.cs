// A player past the opening: a new account's main menu is hidden by the intro and the first tutorials, so the
// tests' players have played them. Registered from the start, the opening's tutorials finished (as the game marks
// them), the test's own past added, saved by the game; then a new start logs in to the account.
using System;
using Host;
using Xunit;

namespace Game.Tests
{
    internal static class ReturningPlayer
    {
        public const string Password = "secret12";

        // The opening's tutorials, sequence 1 to 8 (TutorialInfo's tags).
        private const string Opening = "Name,FirstBattle,Zodiac,Stage1,Chest,FightList,Stage2,ThirdBattle";

        // The account made and saved (more finished tutorials: extraTags, comma-separated; more of its past:
        // beforeSave), then a new start logged in to it.
        public static void LogIn(string name, string extraTags = null, Action beforeSave = null)
        {
            Register(name, extraTags, beforeSave);
            LogInAgain(name);
        }

        // A new account from the start, past the opening, saved; still in its first start.
        public static void Register(string name, string extraTags = null, Action beforeSave = null)
        {
            Assert.True(Player.StartToLoginScreen(), "login screen");
            Assert.True(Player.Register(name, Password), "main menu");
            TutorialManager.SharedInstance.ResolveFinishSequenceData(extraTags == null ? Opening : Opening + "," + extraTags);
            TutorialManager.SharedInstance.SetCurrentSequenceTutorialID(8);
            if (beforeSave != null)
            {
                beforeSave();
            }
            ServerDataManager.SharedInstance.SaveGameData();
            Assert.True(GameHost.RunUntil(delegate { return !ServerDataManager.SharedInstance.IsSaving; }, Player.FrameBudget), "saved");
        }

        // Once the game's saves are done, a new start logs in to the account and the server's time comes in.
        public static void LogInAgain(string name)
        {
            Assert.True(GameHost.RunUntil(delegate { return !ServerDataManager.SharedInstance.IsSaving; }, Player.FrameBudget), "saved");
            Assert.True(Player.StartToLoginScreen(), "login screen again");
            Assert.True(Player.LogIn(name, Password), "main menu again");
            Assert.True(GameHost.RunUntil(delegate { return ServerManager.SharedInstance.TimeDetectionDone; }, Player.FrameBudget), "server time");
        }
    }
}
