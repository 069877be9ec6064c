// The world map, a stage's play and sweeping: from the main menu's map button to the pre-stage page and on.
using System;
using System.Collections.Generic;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class StageTests
    {
        [Fact]
        public void MapOpensTheFirstStagesPreStagePageAndItsStartButtonLoadsTheLevel()
        {
            using (new GameRun())
            {
                Veteran("mapper", 0);

                GameHost.Tap(GameHost.Get("UIRoot/MainMenuUI/NormalModeButton"));
                GameHost.Step(2);
                // Only the first theme is open at stage 1.
                Assert.True(GameHost.Get("BigMapUI/Level1").GetComponent<BoxCollider>().enabled);
                Assert.False(GameHost.Get("BigMapUI/Level2").GetComponent<BoxCollider>().enabled);
                Press("UIRoot/BigMapUI/Level1");
                GameHost.Step(2);
                // Stage 2 is locked: its tap opens nothing.
                GameHost.Tap(GameHost.Get("BigMapUI/StageList/List/BetterGrid/Stage2"));
                GameHost.Step(2);
                Assert.False(GameHost.IsShown("BigMapUI/BeforeStartPage"));
                GameHost.Tap(GameHost.Get("BigMapUI/StageList/List/BetterGrid/Stage1"));
                GameHost.Step(2);

                StageInfo stage = StageManager.SharedInstance.AllStages[1];
                Assert.Equal("1-1", Label("BeforeStartPage/title"));
                Assert.Equal(stage.GoldGet.ToString(), Label("BeforeStartPage/passGold"));
                Assert.Equal(stage.MaxPlayedTimeEachDay + "/" + stage.MaxPlayedTimeEachDay, Label("BeforeStartPage/challengeTimes"));
                Assert.Equal(stage.MedalCost.ToString(), Label("BeforeStartPage/medalNeedToPlayOnce"));
                Assert.Equal(stage.AllBonusEquipIDList.Count + stage.AllSoulStoneIDList.Count, GameHost.Get("BeforeStartPage/dropListParent").transform.childCount);

                GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/startButton"));
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "LevelModeScene"; }, 300), "level scene");
                Assert.Equal(1, LevelModeResourceManager.levelID);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void StageRunEndsInVictoryAndTheRewardsAreSettled()
        {
            using (new GameRun())
            {
                Veteran("runner", 0);
                StageInfo stage = StageManager.SharedInstance.AllStages[1];
                int medals = User.Me.CurrentMedal;
                int exp = User.Me.TotalExp;
                StartStage(1);
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 3000), "run started");
                GameObject princess = Princess.SharedInstance.gameObject;
                GameHost.Step(20);
                // The team: the princess and the hero that follows her.
                Assert.Equal(2, GameHeroManager.SharedInstance.curHeroCount);
                Assert.True(princess.transform.position.x > 0, "the party runs");

                // The princess reaches the level's end.
                GameHost.Get("LevelEndTrigger(Clone)").SendMessage("OnTriggerEnter", PrincessBody());
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/EndM/EndButtons"); }, 300), "end screen");

                Assert.Equal(stage.GoldGet.ToString(), Label("GameMenuManager/end_goldL"));
                Assert.Equal((double)stage.GoldGet, User.Me.CurrentGold);
                Assert.Equal(exp + stage.ExpGet, User.Me.TotalExp);
                Assert.Equal(medals - stage.MedalCost, User.Me.CurrentMedal);
                Assert.Equal(1, stage.PlayedTimeToday);
                Assert.InRange(stage.CurrentStar, 1, 3);
                Assert.Equal(2, StageManager.SharedInstance.CurrentStage);
                Assert.True(StageManager.SharedInstance.AllStages[2].IsUnlocked);

                // On to the next stage.
                int stars = stage.CurrentStar;
                Princess first = Princess.SharedInstance;
                Ui.Tap("UIRoot/EndM/EndButtons/NextLevelButton");
                Assert.True(GameHost.RunUntil(delegate { return first == null && GameStateManager.gameStarted; }, 3000), "next run started");
                Assert.Equal(2, LevelModeResourceManager.levelID);
                Assert.Empty(HeadlessEngine.Errors);

                // Saved: the next start finds it all.
                Assert.True(Player.StartToLoginScreen() && Player.LogIn("runner", "secret12"), "main menu again");
                Assert.Equal(2, StageManager.SharedInstance.CurrentStage);
                Assert.Equal(stars, StageManager.SharedInstance.AllStages[1].CurrentStar);
                Assert.Equal((double)stage.GoldGet, User.Me.CurrentGold);
                Assert.Equal(exp + stage.ExpGet, User.Me.TotalExp);
            }
        }

        [Fact]
        public void APausedStageHoldsUntilACountOfThreeAfterResumingAndItsMusicSwitches()
        {
            using (new GameRun())
            {
                Veteran("pauser", 0);
                Run(1);
                Collider jump = GameHost.Get("JumpB").GetComponent<Collider>();
                Ui.Tap("PauseB");
                Assert.Equal(0f, Time.timeScale);
                Assert.True(GameHost.IsShown("UIRoot/PauseM"));
                Assert.False(jump.enabled, "no jumps while paused");

                // The music off, then on again (the setting's Sound is true while it is off).
                Ui.Tap("MusicOffB");
                Assert.True(AudioListener.pause);
                Assert.True(SettingManager.SharedInstance.Sound);
                Assert.False(GameHost.IsShown("MusicOffB"));
                Ui.Tap("MusicOnB");
                Assert.False(AudioListener.pause);
                Assert.False(SettingManager.SharedInstance.Sound);

                // Resumed: the window closes, and after a count of three the game runs and takes jumps again.
                Ui.Tap("PauseM/ResumeButton");
                Assert.False(GameHost.IsShown("UIRoot/PauseM"));
                Assert.Equal(0f, Time.timeScale);
                Assert.True(GameHost.RunUntil(delegate { return Time.timeScale == 1f; }, 100), "resumed");
                Assert.True(jump.enabled);

                // Paused again, the window leads back to the menu.
                Ui.Tap("PauseB");
                Ui.Tap("PauseM/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, 3000), "main menu");
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void SweepingAClearedStageSpendsMedalsAndGrantsEachSweepsRewardsOnce()
        {
            using (new GameRun())
            {
                Veteran("sweeper", 13);
                StageInfo stage = StageManager.SharedInstance.AllStages[1];
                OpenPreStagePage(1);
                int medals = User.Me.CurrentMedal;
                int exp = User.Me.TotalExp;
                int soulStones = SoulStones();
                int equipment = User.Me.AllEquipmentList.Count;

                GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/rushOnceButton"));
                Assert.True(GameHost.IsShown("BigMapUI/RushResultPage"));
                GameHost.Step(30);
                Assert.Equal(1, GameHost.Get("RushResultPage/List").transform.childCount);
                Assert.Equal(medals - stage.MedalCost, User.Me.CurrentMedal);
                Assert.Equal((double)stage.GoldGet, User.Me.CurrentGold);
                Assert.Equal(exp + stage.ExpGet, User.Me.TotalExp);
                Assert.Equal(stage.MaxPlayedTimeEachDay - 1 + "/" + stage.MaxPlayedTimeEachDay, Label("BeforeStartPage/challengeTimes"));
                AssertDropsShownWereGranted(equipment, soulStones);

                // Five more: the list shows only these five rows.
                equipment = User.Me.AllEquipmentList.Count;
                soulStones = SoulStones();
                GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/rush5TimesButton"));
                GameHost.Step(90);
                Assert.Equal(5, GameHost.Get("RushResultPage/List").transform.childCount);
                Assert.Equal(medals - 6 * stage.MedalCost, User.Me.CurrentMedal);
                Assert.Equal(6d * stage.GoldGet, User.Me.CurrentGold);
                Assert.Equal(exp + 6 * stage.ExpGet, User.Me.TotalExp);
                Assert.Equal(6, stage.PlayedTimeToday);
                AssertDropsShownWereGranted(equipment, soulStones);
                Assert.Empty(HeadlessEngine.Errors);

                // The sweeps and all their rewards are kept after a new start.
                equipment = User.Me.AllEquipmentList.Count;
                soulStones = SoulStones();
                ReturningPlayer.LogInAgain("sweeper");
                Assert.Equal(6, StageManager.SharedInstance.AllStages[1].PlayedTimeToday);
                Assert.Equal(6d * stage.GoldGet, User.Me.CurrentGold);
                Assert.Equal(exp + 6 * stage.ExpGet, User.Me.TotalExp);
                Assert.Equal(equipment, User.Me.AllEquipmentList.Count);
                Assert.Equal(soulStones, SoulStones());
            }
        }

        [Fact]
        public void SweepsWaitForThreeStarsAndNeitherPlayNorSweepGoesWithoutMedals()
        {
            using (new GameRun())
            {
                Veteran("refused", 13);
                int medals = User.Me.CurrentMedal;
                // Stage 14 is open but has no stars yet.
                OpenPreStagePage(14);
                GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/rushOnceButton"));
                GameHost.Step(2);
                Assert.False(GameHost.IsShown("BigMapUI/RushResultPage"));
                Assert.Contains("三星之后才能扫荡", GameHost.Describe(GameHost.Get("UIRoot")));
                Assert.Equal(medals, User.Me.CurrentMedal);

                // No medals left: stage 1 (three stars) can be neither played nor swept.
                User.Me.CostMedal(medals, true);
                GameHost.Tap(GameHost.Get("BigMapUI/StageList/List/BetterGrid/Stage1"));
                GameHost.Step(2);
                GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/startButton"));
                GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/rushOnceButton"));
                GameHost.Step(30);
                Assert.NotEqual("LevelModeScene", Application.loadedLevelName);
                Assert.False(GameHost.IsShown("BigMapUI/RushResultPage"));
                Assert.Equal(0, StageManager.SharedInstance.AllStages[1].PlayedTimeToday);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // Every drop icon of the sweep results stands for one item given to the player, and no item was given twice.
        private static void AssertDropsShownWereGranted(int equipmentBefore, int soulStonesBefore)
        {
            Transform list = GameHost.Get("RushResultPage/List").transform;
            int stonesShown = 0;
            foreach (Transform row in list)
            {
                foreach (Transform item in row)
                {
                    stonesShown += item.gameObject.name == "DropStone(Clone)" ? 1 : 0;
                }
            }
            Assert.Equal(equipmentBefore + list.GetComponentsInChildren<DropEquipUI>().Length, User.Me.AllEquipmentList.Count);
            Assert.Equal(soulStonesBefore + stonesShown, SoulStones());
        }

        private static int SoulStones()
        {
            int count = 0;
            foreach (int number in User.Me.SoulStoneList.Values)
            {
                count += number;
            }
            return count;
        }

        [Fact]
        public void ADefeatedPartyCanPlayTheStageAgainOrLeaveWithoutRewards()
        {
            using (new GameRun())
            {
                Veteran("loser", 0);
                int medals = User.Me.CurrentMedal;
                StartStage(1);
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 3000), "run started");
                // With nothing to stand on, the party falls until the falls wear it down.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/DieM"); }, 3000), "defeat");
                Assert.True(Princess.SharedInstance.isDie);
                Assert.True(GameStateManager.levelModeFailed);

                // Again: the stage starts anew.
                Princess fallen = Princess.SharedInstance;
                Ui.Tap("UIRoot/DieM/ReplayButton");
                Assert.True(GameHost.RunUntil(delegate { return fallen == null && GameStateManager.gameStarted; }, 3000), "run started again");
                Assert.Equal(1, LevelModeResourceManager.levelID);
                Assert.False(GameHost.IsShown("UIRoot/DieM"));
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/DieM"); }, 3000), "defeat again");

                // Leave: back at the main menu, nothing settled.
                Ui.Tap("UIRoot/DieM/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, 3000), "main menu");
                Assert.Equal(1, StageManager.SharedInstance.CurrentStage);
                Assert.Equal(0, StageManager.SharedInstance.AllStages[1].CurrentStar);
                Assert.Equal(medals, User.Me.CurrentMedal);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void DungeonBossesAreLoadedAtStartFightThePartyAndTheirDefencesRuleTheHitsTheyTake()
        {
            using (new GameRun())
            {
                Veteran("dungeon", 0);
                DungeonMonsterInfo redHat = DungeonMonsterManager.SharedInstance.GetMonsterInfoByID(1);
                DungeonMonsterInfo knight = DungeonMonsterManager.SharedInstance.GetMonsterInfoByID(3);
                Assert.Equal(4, DungeonMonsterManager.SharedInstance.AllDungeonMonsterInfo.Count);
                Assert.Equal(DungeonMonsterType.Boss, knight.MonsterType);
                Assert.Same(DungeonSkillManager.SharedInstance.AllDungeonSkillInfo[6], knight.SecondSkill);

                StartStage(1);
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 3000), "run started");
                // A knight in the party's way: once both heroes are in its reach it fights the one in front.
                GameHost.Step(20);
                GameObject knightInTheWay = (GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset("DungeonMonster_3"), Princess.SharedInstance.transform.position, Quaternion.identity);
                GameHost.Step(1);
                knightInTheWay.SendMessage("OnTriggerStay", PrincessBody());
                knightInTheWay.SendMessage("OnTriggerStay", GameHost.Get("Hero_1(Clone)").GetComponent<CharacterController>());
                GameHost.Step(60);

                Vector3 ahead = Princess.SharedInstance.transform.position + new Vector3(100, 0, 0);
                GameObject redHatBoss = (GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset("DungeonMonster_1"), ahead, Quaternion.identity);
                GameObject knightBoss = (GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset("DungeonMonster_3"), ahead, Quaternion.identity);
                GameHost.Step(2);
                // A hero's skill blast hits both: a boss takes 500.
                Collider blastCollider = SkillBlast();
                redHatBoss.SendMessage("OnTriggerEnter", blastCollider);
                knightBoss.SendMessage("OnTriggerEnter", blastCollider);
                GameHost.Step(1);
                // The red hat takes at most its second skill's value from one hit.
                Assert.Equal(1 - (float)(redHat.SecondSkill.SkillValue / redHat.HPBase), Blood(redHatBoss), 3);
                Assert.Equal(1 - (float)(500 / knight.HPBase), Blood(knightBoss), 3);

                // Once its block's cooldown has run, the knight takes the block's value off each hit.
                GameHost.Step((int)(knight.SecondSkill.SkillCD * 30) + 5);
                knightBoss.SendMessage("OnTriggerEnter", blastCollider);
                GameHost.Step(1);
                Assert.Equal(1 - (float)((1000 - knight.SecondSkill.SkillValue) / knight.HPBase), Blood(knightBoss), 3);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // What a monster's blood bar shows (the bar its serialized field links; it moves under the UI root).
        private static float Blood(GameObject monster)
        {
            FieldInfo bar = typeof(BaseDungeonMonster).GetField("bloodBar", BindingFlags.Instance | BindingFlags.NonPublic);
            GameObject bloodBar = (GameObject)bar.GetValue(monster.GetComponent<BaseDungeonMonster>());
            return bloodBar.transform.Find("bloodS").GetComponent<UISprite>().fillAmount;
        }

        [Fact]
        public void KillsAndCoinsScoreAndTheKillsCountAtTheEnd()
        {
            using (new GameRun())
            {
                Veteran("hunter", 4);
                int kills = User.Me.TotalMonsterKill;
                StartStage(5);
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 3000), "run started");
                GameHost.Step(2);
                Collider blastCollider = SkillBlast();

                // The goblin dies at one blast and scores; the bear (a boss) takes 500.
                BaseMonster goblin = GameHost.Get("Monster_1(Clone)").GetComponent<BaseMonster>();
                BaseMonster bear = GameHost.Get("Monster_5(Clone)").GetComponent<BaseMonster>();
                goblin.gameObject.SendMessage("OnTriggerEnter", blastCollider);
                bear.gameObject.SendMessage("OnTriggerEnter", blastCollider);
                GameHost.Step(2);
                Assert.True(goblin.isDie);
                Assert.False(bear.isDie);
                Assert.Equal(bear.maxHP - 500, bear.curHP, 1);
                // The princess picks up a coin: 20 more.
                GameHost.Get("SilverCoin(Clone)").SendMessage("OnTriggerEnter", GameHost.Get(GameHost.PathOf(Princess.SharedInstance.gameObject) + "/CoinCollector").GetComponent<Collider>());
                GameHost.Step(2);
                // (The pet's effect sets the run's score rate.)
                float monsterScore = (float)MonsterManager.SharedInstance.GetMonsterInfoByID(1).MonsterScore * GameStateManager.monsterScoreRate;
                int score = (int)(monsterScore * GameStateManager.scoreRate + 20 * GameStateManager.scoreRate);
                Assert.Equal(score.ToString(), Label("GameMenuManager/scoreL"));

                GameHost.Get("LevelEndTrigger(Clone)").SendMessage("OnTriggerEnter", PrincessBody());
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/EndM/EndButtons"); }, 300), "end screen");
                Assert.Equal(score.ToString(), Label("GameMenuManager/end_scoreL"));
                Assert.Equal(kills + 1, User.Me.TotalMonsterKill);

                // Back to the menu.
                Ui.Tap("UIRoot/EndM/EndButtons/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, 3000), "main menu");
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void FlyingAndShootingMonstersHurtThePartyAndDieOfItsBlows()
        {
            using (new GameRun())
            {
                // The castle's third stage: a flying mage and an archer.
                Veteran("shot", 60);
                Collider blastCollider = SkillBlast();
                GameObject follower = Run(23);
                // Come near, the mage shoots: its bullet hurts the hero it meets; a blast kills it.
                FlyShootMonster mage = GameHost.Get("Monster_9(Clone)").GetComponent<FlyShootMonster>();
                mage.transform.position = Princess.SharedInstance.transform.position + new Vector3(10, 0, 0);
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("Shot(Clone)") != null; }, 200), "the mage shoots");
                float hp = HP(follower);
                GameHost.Get("Shot(Clone)").SendMessage("OnTriggerEnter", follower.GetComponent<Collider>());
                Assert.True(HP(follower) < hp, "the bullet hurts");
                mage.gameObject.SendMessage("OnTriggerEnter", blastCollider);
                Assert.True(mage.isDie);
                // So does the archer's, shot from farther off.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("Shot(Clone)") == null; }, 60), "the bullet burst");
                NormalShootMonster archer = GameHost.Get("Monster_4(Clone)").GetComponent<NormalShootMonster>();
                archer.transform.position = Princess.SharedInstance.transform.position + new Vector3(16, 0, 0);
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("Shot(Clone)") != null; }, 60), "the archer shoots");
                hp = HP(follower);
                GameHost.Get("Shot(Clone)").SendMessage("OnTriggerEnter", follower.GetComponent<Collider>());
                Assert.True(HP(follower) < hp, "the arrow hurts");
                archer.gameObject.SendMessage("OnTriggerEnter", blastCollider);
                Assert.True(archer.isDie);
                Ui.Tap("PauseB");
                Ui.Tap("PauseM/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, 3000), "main menu");

                // The sea side's first stage: a bat and a stone-throwing goblin.
                follower = Run(61);
                GameObject princess = Princess.SharedInstance.gameObject;
                // The bat dives into the princess: she loses blood; a blast kills it, and it scores.
                FlyMonster bat = GameHost.Get("Monster_3(Clone)").GetComponent<FlyMonster>();
                hp = HP(princess);
                bat.gameObject.SendMessage("OnTriggerEnter", PrincessBody());
                Assert.True(HP(princess) < hp, "the bat's dive hurts");
                float score = GameMenuManager.SharedInstance.score;
                bat.gameObject.SendMessage("OnTriggerEnter", blastCollider);
                Assert.True(bat.isDie);
                GameHost.Step(1);
                Assert.Equal(score + (float)MonsterManager.SharedInstance.GetMonsterInfoByID(3).MonsterScore * GameStateManager.scoreRate, GameMenuManager.SharedInstance.score, 1);

                // The goblin throws once the whole party is in its reach (the follower takes its place in the party
                // half a second after the princess joins); its stone hurts the hero it meets (the follower: with no
                // ground the princess is ever falling, or shielded after her rescue, and takes no hits).
                GameHost.Step(20);
                GroupShootMonster goblin = GameHost.Get("Monster_10(Clone)").GetComponent<GroupShootMonster>();
                goblin.transform.position = princess.transform.position + new Vector3(6, 0, 0);
                goblin.gameObject.SendMessage("OnTriggerStay", PrincessBody());
                goblin.gameObject.SendMessage("OnTriggerStay", follower.GetComponent<Collider>());
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("Shot(Clone)") != null; }, 200), "the goblin throws");
                Assert.NotNull(goblin.attackTarget);
                hp = HP(follower);
                GameHost.Get("Shot(Clone)").SendMessage("OnTriggerEnter", follower.GetComponent<Collider>());
                Assert.True(HP(follower) < hp, "the stone hurts");
                goblin.gameObject.SendMessage("OnTriggerEnter", blastCollider);
                Assert.True(goblin.isDie);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void BossesPastMonsterLevel60ChangeAtTheirHealthMarkAndTheirSkillFollowsTheirBlows()
        {
            using (new GameRun())
            {
                // The sea side's tenth stage (monster level 70) has the hydra; the naga and the giant are set beside it.
                Veteran("bosses", 69);
                GameObject follower = Run(70);
                Vector3 ahead = Princess.SharedInstance.transform.position + new Vector3(10, 0, 0);
                Boss_Hydra hydra = GameHost.Get("Monster_6(Clone)").GetComponent<Boss_Hydra>();
                Boss_Naga naga = ((GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset("Monster_7"), ahead, Quaternion.identity)).GetComponent<Boss_Naga>();
                Boss_Tiny tiny = ((GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset("Monster_8"), ahead, Quaternion.identity)).GetComponent<Boss_Tiny>();
                hydra.transform.position = ahead;
                GameHost.Step(2);

                // Above its mark the hydra is overpowered: its blows grow by its skill value.
                MonsterInfo hydraInfo = MonsterManager.SharedInstance.GetMonsterInfoByID(6);
                float damage = (float)(hydraInfo.DamageBase + 70 * hydraInfo.DamageDelta);
                Assert.True(hydra.BossBuffFX.activeSelf);
                Assert.Equal(damage * hydraInfo.MonsterSkillValue, hydra.damage, 2);
                Collider blastCollider = SkillBlast();
                BlastBelowMark(hydra, blastCollider);
                Assert.False(hydra.BossBuffFX.activeSelf);
                Assert.Equal(damage, hydra.damage, 2);

                // Below its mark the naga heals its skill value of its health each second.
                BlastBelowMark(naga, blastCollider);
                float hp = naga.curHP;
                GameHost.Step(35);
                Assert.Equal(hp + naga.maxHP * naga.MonsterSkillValue, naga.curHP, 1);

                // Below its mark the giant rages: its blows come quicker.
                double atkCD = tiny.atkCD;
                BlastBelowMark(tiny, blastCollider);
                GameHost.Step(1);
                Assert.Equal(atkCD * (1 - tiny.MonsterSkillValue), tiny.atkCD, 3);

                // The whole party in its reach, the hydra fights (kept beside the princess, who with no ground to stop
                // on falls and is carried on); after its third blow it spits acid on the party and counts its blows anew.
                Transform princess = Princess.SharedInstance.transform;
                hydra.transform.position = princess.position;
                hydra.gameObject.SendMessage("OnTriggerStay", PrincessBody());
                hydra.gameObject.SendMessage("OnTriggerStay", follower.GetComponent<Collider>());
                Assert.True(GameHost.RunUntil(delegate { hydra.transform.position = princess.position; return hydra.acid.activeSelf; }, 600), "the hydra's acid");
                // (The acid's hurt reaches each hero; one carried after the falling princess takes none.)
                Assert.Equal(0, hydra.MeleeAttackCount);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // Skill blasts on a boss until its health is at its skill's mark.
        private static void BlastBelowMark(BaseMonster boss, Collider blast)
        {
            while (boss.curHP > boss.maxHP * boss.HPtoTriggerSkill)
            {
                boss.gameObject.SendMessage("OnTriggerEnter", blast);
            }
            GameHost.Step(1);
        }

        [Fact]
        public void ObstaclesHurtTheHeroesTheyMeetAndBreakUnderABlast()
        {
            using (new GameRun())
            {
                // The forest's first stage has a falling tree and a rolling stick; the other scenes' six are set ahead.
                Veteran("obstacles", 0);
                GameObject follower = Run(1);
                GameObject princess = Princess.SharedInstance.gameObject;
                List<GameObject> obstacles = new List<GameObject> { GameHost.Get("Forest_FallTree(Clone)"), GameHost.Get("Forest_WoodStick(Clone)") };
                foreach (string name in new[] { "Castle_DowningWall", "Castle_Saw", "Desert_FallStone", "Desert_RockTower", "SeaSide_Ironball", "SeaSide_ShakeAxe" })
                {
                    obstacles.Add((GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset(name), princess.transform.position + new Vector3(10, 0, 0), Quaternion.identity));
                }
                GameHost.Step(1);

                // The wall and the saw meet the princess, the iron ball and the tree's falling trunk the follower.
                float hp = HP(princess);
                obstacles[2].SendMessage("OnTriggerEnter", PrincessBody());
                Assert.True(HP(princess) < hp, "the wall hurts");
                hp = HP(princess);
                obstacles[3].SendMessage("OnTriggerEnter", PrincessBody());
                Assert.True(HP(princess) < hp, "the saw hurts");
                hp = HP(follower);
                obstacles[6].SendMessage("OnTriggerEnter", follower.GetComponent<Collider>());
                Assert.True(HP(follower) < hp, "the iron ball hurts");
                hp = HP(follower);
                obstacles[0].transform.Find("HurtCollider").gameObject.SendMessage("OnTriggerEnter", follower.GetComponent<Collider>());
                Assert.True(HP(follower) < hp, "the trunk hurts");

                // A blast breaks each; once broken, it is gone.
                Collider blastCollider = SkillBlast();
                foreach (GameObject obstacle in obstacles)
                {
                    obstacle.SendMessage("OnTriggerEnter", blastCollider);
                }
                Assert.True(GameHost.RunUntil(delegate { return obstacles.TrueForAll(delegate (GameObject o) { return o == null; }); }, 90), "all broken");
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void AHeroEggLaidNearThePrincessHatchesTheNextHeroOfTheLineUpWhenPickedUp()
        {
            using (new GameRun())
            {
                Veteran("hatcher", 0);
                // The player has a third hero in the line-up.
                HeroManager.SharedInstance.AllHeroInfo[2].UnlockHero();
                Run(1);
                Assert.Equal(2, GameHeroManager.SharedInstance.curHeroCount);
                // The princess comes near the layout's egg layer: it lays an egg of the next hero.
                Transform princess = Princess.SharedInstance.transform;
                GameHost.Get("HeroEggCreater(Clone)").transform.position = princess.position + new Vector3(5, 0, 0);
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("HeroEgg(Clone)") != null; }, 30), "an egg");
                Assert.Equal(2, GameHost.Get("HeroEgg(Clone)").GetComponent<HeroEgg>().heroID);

                // Her pick-up collider meets it: the hero hatches and joins the party; the egg is gone.
                GameHost.Get("HeroEgg(Clone)").SendMessage("OnTriggerEnter", GameHost.Get(GameHost.PathOf(princess.gameObject) + "/CoinCollector").GetComponent<Collider>());
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("HeroEgg(Clone)") == null; }, 30), "hatched");
                Assert.Equal(3, GameHeroManager.SharedInstance.curHeroCount);
                Assert.Contains(2, GameHeroManager.SharedInstance.curHeroIDList);
                Assert.True(GameHost.Get("Hero_2(Clone)").GetComponent<FollowHero>().enabled);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void AGoldChestSwellsAtEachKnockAndOpensAtTheThird()
        {
            using (new GameRun())
            {
                // The forest's first stage has a gold chest among its coins; the princess's pick-up collider knocks it.
                Veteran("chest", 0);
                Run(1);
                GameObject chest = GameHost.Get("CoinStorage(Clone)");
                Collider pickUp = GameHost.Get(GameHost.PathOf(Princess.SharedInstance.gameObject) + "/CoinCollector").GetComponent<Collider>();
                float size = chest.transform.localScale.x;
                chest.SendMessage("OnTriggerEnter", pickUp);
                chest.SendMessage("OnTriggerEnter", pickUp);
                GameHost.Step(1);
                Assert.NotNull(GameHost.Find("CoinStorage(Clone)"));
                Assert.Equal(size + 0.3f, chest.transform.localScale.x, 3);
                chest.SendMessage("OnTriggerEnter", pickUp);
                GameHost.Step(2);
                Assert.Null(GameHost.Find("CoinStorage(Clone)"));
                Assert.Equal(((int)(500 * GameStateManager.scoreRate)).ToString(), Label("GameMenuManager/scoreL"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // A stage started from the main menu, two frames into its run; its follower hero.
        private static GameObject Run(int stageId)
        {
            StartStage(stageId);
            Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "LevelModeScene" && GameStateManager.gameStarted; }, 3000), "run started");
            GameHost.Step(2);
            return GameHost.Get("Hero_1(Clone)");
        }

        // A hero's blood (BasicHero keeps it to itself).
        private static float HP(GameObject hero)
        {
            FieldInfo hp = typeof(BasicHero).GetField("curHP", BindingFlags.Instance | BindingFlags.NonPublic);
            return (float)hp.GetValue(hero.GetComponent<BasicHero>());
        }

        // From the main menu: the map, the stage's theme, the stage, its start button.
        private static void StartStage(int stageId)
        {
            OpenPreStagePage(stageId);
            GameHost.Tap(GameHost.Get("BigMapUI/BeforeStartPage/startButton"));
        }

        private static void OpenPreStagePage(int stageId)
        {
            StageInfo stage = StageManager.SharedInstance.AllStages[stageId];
            GameHost.Tap(GameHost.Get("UIRoot/MainMenuUI/NormalModeButton"));
            GameHost.Step(2);
            Press("UIRoot/BigMapUI/Level" + stage.BelongedThemeID);
            GameHost.Step(2);
            GameHost.Tap(GameHost.Get("BigMapUI/StageList/List/BetterGrid/Stage" + stage.StageIDInLevel));
            GameHost.Step(2);
        }

        // A player past the tutorials who has cleared the first stages with three stars, back at the main menu: the
        // state is set and saved as the game does, then the game starts again and the player logs in.
        private static void Veteran(string name, int clearedStages)
        {
            Assert.True(Player.StartToLoginScreen(), "login screen");
            Assert.True(Player.Register(name, "secret12"), "main menu");
            TutorialManager tutorials = TutorialManager.SharedInstance;
            foreach (TutorialInfo tutorial in tutorials.AllTutorial)
            {
                if (!tutorials.FinishedTutorialTags.Contains(tutorial.Tag))
                {
                    tutorials.FinishedTutorialTags.Add(tutorial.Tag);
                }
            }
            tutorials.SetCurrentSequenceTutorialID(8);
            for (int stage = 1; stage <= clearedStages; stage++)
            {
                StageManager.SharedInstance.PassStage(stage, 3);
            }
            bool saved = false;
            ServerDataManager.SharedInstance.SaveGameData(delegate { saved = true; }, null);
            Assert.True(GameHost.RunUntil(delegate { return saved; }, 100), "saved");
            Assert.True(Player.StartToLoginScreen(), "login screen again");
            Assert.True(Player.LogIn(name, "secret12"), "main menu again");
            GameHost.Step(10);
        }

        // What a hero's skill blast (layer 12) is to the monsters it hits.
        private static Collider SkillBlast()
        {
            GameObject blast = new GameObject("SkillBlast");
            blast.layer = 12;
            return blast.AddComponent<BoxCollider>();
        }

        private static Collider PrincessBody()
        {
            return Princess.SharedInstance.GetComponent<CharacterController>();
        }

        private static string Label(string path)
        {
            return GameHost.Get(path).GetComponent<UILabel>().text;
        }

        // A tap as NGUI delivers it to an object that listens for presses: down, up, then the click.
        private static void Press(string path)
        {
            GameObject widget = GameHost.Get(path);
            Assert.True(widget.activeInHierarchy, path + " is shown");
            widget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            widget.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            widget.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
