// What the level mode's prefab roots hold that its code needs: heroes and pets (heros.common) with their scripts
// and serialized values. Added to SceneContents.Prefabs once its table is made.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class SceneContents
    {
        // Heroes are on layer 8 (the contact handlers of triggers, monsters and bullets check it).
        private const int HeroLayer = 8;
        private const int GroundLayer = 9;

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
                    // Ground (layer 9, tag "ground") with the point a fallen princess is carried back to.
                    Prefabs[scene + "_Road_" + road] = new[] { P("").Tag("ground").Layer(GroundLayer), P("RescuePo").Tag("rescuePo") };
                }
            }
            // The level's end: the princess's contact brings victory.
            Prefabs["LevelEndTrigger"] = new[] { P("", typeof(LevelEndTrigger)) };
            for (int pet = 1; pet <= 3; pet++)
            {
                // The menu's show script and the run's follower; each scene switches off the one it does not use.
                Prefabs["Pet_" + pet] = new[]
                {
                    P("", typeof(PetShow), typeof(FlyPet)).Set("PetID", pet),
                };
            }
        }

        // A hero model: the menu's show script and the run's script (the princess, hero 0, leads), both switched on
        // by the scene that uses them; BasicHero.Awake reads the second of its materials.
        private static Piece[] Hero(int hero)
        {
            Piece root = P("", typeof(HeroShow), hero == 0 ? typeof(Princess) : typeof(FollowHero)).Disabled().Layer(HeroLayer)
                .Set("heroID", hero)
                .Set("myMaterials", new[] { new Material(), new Material() });
            if (hero == 0)
            {
                // The princess's monster detector (switched on in the run) and where collected gold flies.
                root.Set("monsterDetect", At("MonsterDetect"))
                    .Set("goldTarget", At("GoldTarget"));
                return new[] { root, P("MonsterDetect", typeof(MonsterDetect)).Inactive().Layer(HeroLayer), P("GoldTarget") };
            }
            return new[] { root };
        }
    }
}
