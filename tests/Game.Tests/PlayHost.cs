using System.Linq;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// StoryHost's game screen with the other champions' player prefabs, so that the champion chosen on
    /// the setup screen plays it (placeholder clips).
    /// </summary>
    public static class PlayHost
    {
        /// <summary>
        /// A champion's player prefab, named as ChampionManager pools it: StoryHost's Blitzcrank with the
        /// champion's controller and parts: Thresh's hand drawn front and back and his lantern, Nautilus's
        /// anchor caught by an upper and a lower hit box and his bowl, Urf's spatula flip box and no grab.
        /// </summary>
        private static GameObject Champion<T>(string name) where T : ChampionAnimationController
        {
            GameObject player = StoryHost.Blitzcrank();
            player.name = name;
            Object.DestroyImmediate(player.GetComponent<BlitzcrankAnimationController>());
            player.AddComponent<T>().timeToCloseDoor = 0.5f;
            Transform grab = player.transform.Find("grab");
            Transform hand = grab.Find("sprite");
            if (name == "urf")
            {
                tk2dSpriteAnimation clips = player.GetComponent<tk2dSpriteAnimation>();
                clips.clips = clips.clips.Append(new tk2dSpriteAnimationClip { name = "flip_right_arm", fps = 20f, frames = new tk2dSpriteAnimationFrame[4],
                    wrapMode = tk2dSpriteAnimationClip.WrapMode.Once }).ToArray();
                Object.DestroyImmediate(grab.gameObject);
                Object.DestroyImmediate(player.transform.Find("sprites/chain").gameObject);
                SetupHost.Child<BoxCollider>(player.transform, "flip hit box").enabled = false;
            }
            else if (name == "thresh")
            {
                SetupHost.Child(player.transform.Find("sprites"), "lantern");
                foreach (string side in new[] { "front", "back" })
                {
                    GameObject drawn = SetupHost.Child(hand, side);
                    drawn.AddComponent<MeshRenderer>().enabled = false;
                    drawn.AddComponent<tk2dSprite>();
                }
            }
            else
            {
                SetupHost.Child(player.transform.Find("sprites"), "bowl");
                SetupHost.Child(hand, "anchor point");
                Object.DestroyImmediate(grab.GetComponent<GrabCollisionBehavior>());
                SetupHost.Child<GrabCollisionBehavior>(grab, "upper hit box");
                SetupHost.Child<GrabCollisionBehavior>(grab, "lower hit box");
            }
            return player;
        }

        public static void GameScreen()
        {
            StoryHost.GameScreen();
            StandIn.RegisterPrefab("thresh", Champion<ThreshAnimationController>("thresh"));
            StandIn.RegisterPrefab("nautilus", Champion<NautilusAnimationController>("nautilus"));
            StandIn.RegisterPrefab("urf", Champion<UrfAnimationController>("urf"));
        }
    }
}
