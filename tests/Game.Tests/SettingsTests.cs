// Jobs of the settings page: the profile shown, the sound and control-mode toggles kept across starts, and
// choosing the head icon.
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs tests in the shared "Engine" collection one at a time, since they all share the
    /// engine and the environment settings that GameRun changes.
    /// </summary>
    [Collection("Engine")]
    public class SettingsTests
    {
        /// <summary>
        /// Taps the main menu's user info button, then gives the settings page five frames before
        /// callers read its labels.
        /// </summary>
        private static void OpenSettings()
        {
            GameHost.Tap(GameHost.Get("UIRoot/MainMenuUI/UserInfoButton"));
            GameHost.Step(5);
        }

        [Fact]
        public void TogglesAreKeptAcrossStartsAndTheHeadIconIsChosen()
        {
            using (new GameRun())
            {
                // The account has finished the opening and the Store tutorial, with nothing else
                // added, so the next checks expect its name and level "1".
                ReturningPlayer.LogIn("veteran", "Store");
                OpenSettings();
                Assert.Equal("veteran", Label("UIRoot/SettingPage/Name"));
                Assert.Equal("1", Label("UIRoot/SettingPage/Level"));

                GameHost.Tap(GameHost.Get("UIRoot/SettingPage/Sound"));
                // The control mode toggle gets a press before its tap. After one tap each, both
                // settings read as on, sound has paused the AudioListener, and each toggle shows
                // its second sprite.
                GameHost.Get("UIRoot/SettingPage/ControlModel").SendMessage("OnPress", true);
                GameHost.Tap(GameHost.Get("UIRoot/SettingPage/ControlModel"));
                Assert.True(SettingManager.SharedInstance.Sound);
                Assert.True(AudioListener.pause);
                Assert.Equal("UI_m_1_2", GameHost.Get("UIRoot/SettingPage/Sound").GetComponent<UISprite>().spriteName);
                Assert.Equal("UI_m_2_2", GameHost.Get("UIRoot/SettingPage/ControlModel").GetComponent<UISprite>().spriteName);

                GameHost.Tap(GameHost.Get("UIRoot/SettingPage/ChangeHeroHeadButton"));
                GameHost.Step(5);
                // Choosing the first icon sets HeadIconID to 1 straight away and puts a Hook child
                // on that icon's row.
                GameHost.Tap(GameHost.Get("UIRoot/SettingPage/ChangeHead/Iconlistbg/hero1"));
                Assert.Equal(1, User.Me.HeadIconID);
                Assert.NotNull(GameHost.Find("UIRoot/SettingPage/ChangeHead/Iconlistbg/hero1/Hook"));
                // The icon page's quit button closes it and saves the choice.
                GameHost.Tap(GameHost.Get("UIRoot/SettingPage/ChangeHead/CHQuitButton"));
                Assert.False(GameHost.IsShown("UIRoot/SettingPage/ChangeHead"));

                GameHost.Tap(GameHost.Get("UIRoot/SettingPage/Closebutton"));
                // A new start after the page is closed must read both toggles and the icon back
                // from what the game saved.
                ReturningPlayer.LogInAgain("veteran");
                Assert.True(SettingManager.SharedInstance.Sound);
                Assert.True(SettingManager.SharedInstance.ControlModel);
                Assert.Equal(1, User.Me.HeadIconID);
                OpenSettings();
                // When the page opens again, the sound toggle's sprite comes from the kept
                // setting.
                Assert.Equal("UI_m_1_2", GameHost.Get("UIRoot/SettingPage/Sound").GetComponent<UISprite>().spriteName);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
