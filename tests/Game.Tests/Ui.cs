// What the tests' user does on a page: a tap and the frames its answer takes; a label read.
using Host;
using UnityEngine;

namespace Game.Tests
{
    internal static class Ui
    {
        public static void Tap(string path)
        {
            Tap(GameHost.Get(path));
        }

        public static void Tap(GameObject widget)
        {
            GameHost.Tap(widget);
            GameHost.Step(10);
        }

        public static string Label(string path)
        {
            return GameHost.Get(path).GetComponent<UILabel>().text;
        }
    }
}
