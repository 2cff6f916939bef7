using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Screens and pools: entering the game screen spawns the chosen champion once from its pool,
    /// named for the rules that read its name; pooled effects go back to their pool when their
    /// clip ends and are reused, and a copy destroyed with its screen is replaced.
    /// </summary>
    public class ScreenRulesTests
    {
        static GameObject Champion(string name)
        {
            GameObject champion = new GameObject(name);
            champion.AddComponent<FollowTargetScript>();
            return StandIn.Prefab(champion);
        }

        [Fact]
        public void EachGameScreenSpawnsTheChosenChampionOnceFollowingItsCamera()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            StandIn.RegisterPrefab("blitzcrank", Champion("blitzcrank"));
            StandIn.RegisterPrefab("deepterrorthresh", Champion("deepterrorthresh"));
            SetupHost.Register(4, () => new GameObject("camera target"));
            ChampionManager champions = ChampionManager.instance;

            ScreenManager.instance.ChangeScreen(4, false);
            StandIn.Step();
            Assert.Equal(3, ScreenManager.instance.previousLevelIndex);
            GameObject first = champions.player;
            Assert.Equal("blitzcrank", first.name);
            Assert.Single(Object.FindObjectsOfType<FollowTargetScript>());
            StandIn.Step();
            GameObject.Find("camera target").transform.position = new Vector3(1f, 0f, 0f);
            StandIn.Step();
            Assert.Equal(0.1f, first.transform.position.x, 5);

            // A restart as Deep Terror Thresh: the game screen again, a new copy of his prefab,
            // whose name makes him Thresh to the rules that read it.
            champions.currentChampion = Enums.PlayableChampions.DeepTerrorThresh;
            ScreenManager.instance.ChangeScreen(4, false);
            StandIn.Step();
            Assert.Equal(4, ScreenManager.instance.previousLevelIndex);
            Assert.True(first == null);
            Assert.Equal("deepterrorthresh", champions.player.name);
            Assert.Single(Object.FindObjectsOfType<FollowTargetScript>());
            Assert.Equal(Enums.BasePlayableChampions.Thresh, champions.currentBaseChampion);
            Assert.Equal(new Vector3(0f, 0f, -0.0000075f), champions.LocalGrabPosition());
        }

        [Fact]
        public void AnEffectReturnsToItsPoolWhenItsClipEndsAndIsReused()
        {
            SetupHost.Start(4, () => { });
            SetupHost.Register(3, () => { });
            GameObject effect = new GameObject("powerupCollect");
            tk2dSpriteAnimation library = effect.AddComponent<tk2dSpriteAnimation>();
            library.clips = new[] { new tk2dSpriteAnimationClip { name = "collect", fps = 30f, frames = new tk2dSpriteAnimationFrame[3], wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } };
            effect.AddComponent<tk2dSpriteAnimator>().Library = library;
            effect.AddComponent<UnspawnAfterAnimationCompleteBehavior>().clip = "collect";
            StandIn.RegisterPrefab("powerupCollect", StandIn.Prefab(effect));

            // As PowerupManager spawns one where a powerup is collected.
            GameObject Collect(Vector3 at)
            {
                GameObject spawned = PrefabManager.instance.ObjectPool("powerupCollect").Spawn(at);
                UnspawnAfterAnimationCompleteBehavior unspawn = spawned.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
                unspawn.enabled = false;
                unspawn.enabled = true;
                return spawned;
            }

            GameObject first = Collect(new Vector3(1f, 0f, 0f));
            Assert.Equal("powerupCollect(Clone)", first.name);
            Assert.True(StandIn.RunUntil(() => !first.activeSelf, 30));
            GameObject second = Collect(new Vector3(2f, 0f, 0f));
            Assert.Same(first, second);
            Assert.True(second.activeSelf);
            Assert.Equal(2f, second.transform.position.x);
            Assert.True(StandIn.RunUntil(() => !second.activeSelf, 30));

            // The unspawned copy goes with the screen; the pool makes a new one.
            ScreenManager.instance.ChangeScreen(3, false);
            StandIn.Step();
            GameObject third = Collect(Vector3.zero);
            Assert.True(third != null && third != first && third.activeSelf);
            Assert.Single(Object.FindObjectsOfType<UnspawnAfterAnimationCompleteBehavior>());
        }
    }
}
