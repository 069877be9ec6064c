// What the level mode's prefab roots hold that its code needs: heroes and pets (heros.common), roads, the end and
// fall triggers, monsters, coins, hero eggs and obstacles of the level layouts, and the dungeon's bosses, with their
// scripts, layers, tags and the serialized values the code reads. Added to SceneContents.Prefabs once its table is made.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class SceneContents
    {
        // Heroes are on layer 8 (the contact handlers of triggers, monsters and bullets check it).
        private const int HeroLayer = 8;
        private const int GroundLayer = 9;
        private const int CollectorLayer = 21;
        // Monsters' bodies (the princess's MonsterDetect looks for it; the script is on the body's parent).
        private const int MonsterLayer = 11;
        private const int DungeonMonsterLayer = 23;

        static SceneContents()
        {
            for (int hero = 0; hero <= 12; hero++)
            {
                Prefabs["Hero_" + hero] = Hero(hero);
            }
            foreach (int hero in new[] { 0, 1, 5 })
            {
                Prefabs["SuperHero_" + hero] = Hero(hero);
            }
            foreach (string scene in new[] { "Forest", "Castle", "Desert", "SeaSide" })
            {
                for (int road = 1; road <= 3; road++)
                {
                    // Ground (layer 9, tag "ground") 120 long, with points along it a fallen princess is carried back to.
                    List<Piece> pieces = new List<Piece> { P("").Tagged("ground").OnLayer(GroundLayer) };
                    for (int x = 0; x < 120; x += 20)
                    {
                        pieces.Add(P("RescuePo" + x).Tagged("rescuePo").LocalPosition(x, 0, 0));
                    }
                    Prefabs[scene + "_Road_" + road] = pieces.ToArray();
                }
            }
            // The level's end: the princess's contact brings victory; below the road, a fall.
            Prefabs["LevelEndTrigger"] = new[] { P("", typeof(LevelEndTrigger)) };
            Prefabs["FallenTrigger"] = new[] { P("", typeof(FallenTrigger)) };
            // Monsters by MonsterInfo's kinds: 1, 2 melee, 3 flying, 4 shooting, 5-8 bosses, 9 flying shooter, 10 group shooter.
            Type[] monsters =
            {
                typeof(NormalMeleeMonster), typeof(NormalMeleeMonster), typeof(FlyMonster), typeof(NormalShootMonster),
                typeof(Boss_Bear), typeof(Boss_Hydra), typeof(Boss_Naga), typeof(Boss_Tiny), typeof(FlyShootMonster), typeof(GroupShootMonster),
            };
            for (int monster = 1; monster <= monsters.Length; monster++)
            {
                Prefabs["Monster_" + monster] = Monster(monster, monsters[monster - 1], monster >= 5 && monster <= 8);
            }
            // The dungeon's bosses (DungeonMonsterInfo ids 1 and 3); no level layout places them.
            Prefabs["DungeonMonster_1"] = DungeonMonster(1, typeof(DungeonMonster_1_RedHat));
            Prefabs["DungeonMonster_3"] = DungeonMonster(3, typeof(DungeonMonster_3_Knight));
            // Coins, the coin groups of a layout, the hero egg and what spawns it.
            Prefabs["CoinGroup"] = new[] { P("", typeof(CoinGroup)) };
            Prefabs["SilverCoin"] = new[] { P("", typeof(Coin)).Set("coinType", CoinType.SilverCoin) };
            Prefabs["GoldenCoin"] = new[] { P("", typeof(Coin)).Set("coinType", CoinType.GoldenCoin) };
            Prefabs["CoinStorage"] = new[] { P("", typeof(CoinStorage)) };
            Prefabs["HeroEggCreater"] = new[] { P("", typeof(HeroEggCreater)) };
            Prefabs["HeroEgg"] = new[] { P("", typeof(HeroEgg)) };
            // The obstacles of each scene (the scene's pool is the one they go back to in endless mode).
            // The falling and rolling ones hurt the party through a child collider (Obstruct_Collider); the wall, the
            // saw and the iron ball through their own. The damage levels (1 to 3) are the host's choice.
            Prefabs["Forest_FallTree"] = Obstacle(typeof(FallTree), BelongedScene.Forest, "hurtColider");
            Prefabs["Forest_WoodStick"] = Obstacle(typeof(WoodStick), BelongedScene.Forest, null);
            Prefabs["Castle_DowningWall"] = new[] { P("", typeof(DowningWall)).Set("belongedScene", BelongedScene.Castle).Set("damagelevel", 2) };
            Prefabs["Castle_Saw"] = new[] { P("", typeof(Saw)).Set("belongedScene", BelongedScene.Castle) };
            Prefabs["Desert_FallStone"] = Obstacle(typeof(FallStone), BelongedScene.Desert, "hurtColider");
            Prefabs["Desert_RockTower"] = Obstacle(typeof(RockTower), BelongedScene.Desert, "hurtColider");
            Prefabs["SeaSide_Ironball"] = new[] { P("", typeof(Ironball)).Set("belongedScene", BelongedScene.SeaSide) };
            Prefabs["SeaSide_ShakeAxe"] = Obstacle(typeof(ShakeAxe), BelongedScene.SeaSide, null);
            for (int pet = 1; pet <= 3; pet++)
            {
                // The menu's show script and the run's follower; each scene switches off the one it does not use.
                Prefabs["Pet_" + pet] = new[]
                {
                    P("", typeof(PetShow), typeof(FlyPet)).Set("PetID", pet),
                };
            }
        }

        // An obstacle whose child collider hurts the party (linked by the script's field where it has one).
        private static Piece[] Obstacle(Type script, BelongedScene scene, string hurtField)
        {
            Piece root = P("", script).Set("belongedScene", scene);
            if (hurtField != null)
            {
                root.Set(hurtField, At("HurtCollider"));
            }
            return new[] { root, P("HurtCollider", typeof(Obstruct_Collider), typeof(BoxCollider)).Set("damagelevel", 2) };
        }

        // A monster of MonsterInfo's id: its script (from the common bundle), the tint material its Reset sets, and
        // its body's trigger on the monster layer.
        private static Piece[] Monster(int id, Type script, bool boss)
        {
            Piece root = P("", script)
                .Set("monsterID", id)
                .Set("belongedScene", BelongedScene.Common)
                .Set("_myMaterial", new Material())
                .Set("myTrigger", At("Trigger"));
            if (typeof(BaseMonster).IsAssignableFrom(script))
            {
                // Where in its attack clip the blow lands, and how near it comes to fight.
                root.Set("isBoss", boss).Set("aniHitPoint", 0.5f).Set("fightDistance", 1.5f);
            }
            if (script == typeof(NormalShootMonster) || script == typeof(FlyShootMonster) || script == typeof(GroupShootMonster))
            {
                // The shooter's bullet (copied and switched on at each shot): the group shooter throws at its target.
                root.Set("bullet", At("Shot"));
                return new[]
                {
                    root, P("Trigger").OnLayer(MonsterLayer),
                    P("Shot", script == typeof(GroupShootMonster) ? typeof(ThrowBullet) : typeof(Bullet), typeof(SphereCollider)).Inactive()
                        .Set("bullet", At("Shot/Body")).Set("explodefx", At("Shot/Explode")),
                    P("Shot/Body"), P("Shot/Explode"),
                };
            }
            List<Piece> pieces = new List<Piece> { root, P("Trigger").OnLayer(MonsterLayer) };
            // A boss's skill effects are hidden until its skill shows them (only the pool's respawn hides them again).
            string[] effects = BossSkillEffects(script);
            foreach (string effect in effects)
            {
                root.Set(effect, At(effect + "Fx"));
                pieces.Add(P(effect + "Fx").Inactive());
            }
            return pieces.ToArray();
        }

        private static string[] BossSkillEffects(Type boss)
        {
            if (boss == typeof(Boss_Hydra))
            {
                return new[] { "acid", "acidground" };
            }
            if (boss == typeof(Boss_Naga))
            {
                return new[] { "wave" };
            }
            if (boss == typeof(Boss_Tiny))
            {
                return new[] { "shock", "lfx", "rfx" };
            }
            return new string[0];
        }

        private static Piece[] DungeonMonster(int id, Type script)
        {
            return new[]
            {
                P("", script)
                    .Set("monsterID", id)
                    .Set("isBoss", true)
                    .Set("aniHitPoint", 0.5f)
                    .Set("fightDistance", 1.5f)
                    .Set("_myMaterial", new Material())
                    .Set("myTrigger", At("Trigger")),
                P("Trigger").OnLayer(DungeonMonsterLayer),
            };
        }

        // Each hero's skill type, as SkillInfo.csv gives its skill (the skill whose OwnerID is the hero).
        private static readonly SkillType[] HeroSkillTypes =
        {
            SkillType.PassiveSkill, SkillType.DirectAutoSkill, SkillType.ActiveSkill, SkillType.ActiveSkill, SkillType.ActiveSkill,
            SkillType.PassiveSkill, SkillType.ActiveSkill, SkillType.ActiveSkill, SkillType.ActiveSkill, SkillType.PassiveSkill,
            SkillType.PassiveSkill, SkillType.PassiveSkill, SkillType.ActiveSkill,
        };

        // A hero model: the menu's show script and the run's script (the princess, hero 0, leads), both switched on
        // by the scene that uses them; BasicHero.Awake reads the second of its materials; its head's skill is of the
        // hero's skill type.
        private static Piece[] Hero(int hero)
        {
            Piece root = P("", typeof(HeroShow), hero == 0 ? typeof(Princess) : typeof(FollowHero)).Disabled().OnLayer(HeroLayer)
                .Set("heroID", hero)
                .Set("_skillType", HeroSkillTypes[hero])
                .Set("myMaterials", new[] { new Material(), new Material() });
            if (hero == 0)
            {
                // The princess's monster detector (switched on in the run), where collected gold flies, and what
                // picks up coins and hero eggs (layer 21).
                root.Set("monsterDetect", At("MonsterDetect"))
                    .Set("goldTarget", At("GoldTarget"));
                return new[]
                {
                    root, P("MonsterDetect", typeof(MonsterDetect)).Inactive().OnLayer(HeroLayer), P("GoldTarget"),
                    P("CoinCollector", typeof(BoxCollider)).OnLayer(CollectorLayer),
                };
            }
            return new[] { root };
        }
    }
}
