using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J2, a story run on the real Blitzcrank and poro prefabs (StoryHost's game screen).</summary>
    public class J2StoryRunTests
    {
        /// <summary>The game screen entered directly, its intro run until the player has control.</summary>
        private static GameObject StartRun(System.Action screen = null)
        {
            SetupHost.Start(4, screen ?? StoryHost.GameScreen);
            TutorialSequenceBehavior.instance.hasSeenTutorial = true;
            Assert.True(StandIn.RunUntil(() => IntroSequenceBehavior.instance.canGrab, 60));
            return ChampionManager.instance.player;
        }

        [Fact]
        public void PressAreasMoveThePlayerWhileHeldAndGrabOnATap()
        {
            GameObject player = StartRun();
            Transform grab = player.transform.Find("grab");
            float startY = player.transform.position.y;
            StoryHost.Press(StoryHost.upper, 30);
            float upY = player.transform.position.y;
            Assert.True(upY > startY);
            Assert.False(grab.GetComponent<GrabExpandBehavior>().enabled);
            StoryHost.Press(StoryHost.lower, 30);
            Assert.True(player.transform.position.y < upY);

            // A tap throws the hand out and does not move.
            float beforeTap = player.transform.position.y;
            StoryHost.Press(StoryHost.lower, 2);
            StandIn.Step();
            Assert.True(grab.GetComponent<GrabExpandBehavior>().enabled);
            Assert.Equal(beforeTap, player.transform.position.y);
            Assert.True(StandIn.RunUntil(() => !grab.GetComponent<GrabRetractBehavior>().enabled && !grab.GetComponent<GrabExpandBehavior>().enabled, 120));

            // Once the game is over the press areas neither move nor grab.
            EndGameBehavior.instance.gameIsOver = true;
            StoryHost.Press(StoryHost.upper, 30);
            StandIn.Step();
            Assert.Equal(beforeTap, player.transform.position.y);
            Assert.False(grab.GetComponent<GrabExpandBehavior>().enabled);
        }

        [Fact]
        public void StoryRunCatchesAPoroBumpsARowAndEndsWhenTheLastLifeIsLost()
        {
            GameObject player = StartRun();
            SpawnManager lane3 = LaneManager.instance.spawns[3];
            Assert.Equal(3, HealthManager.instance.lives);

            // The intro row waits in every lane; a tap grabs the poro in the player's lane, pulls it in and eats it.
            GameObject poro = lane3.laneContents[0];
            StoryHost.Press(StoryHost.lower, 2);
            Assert.True(StandIn.RunUntil(() => !lane3.laneContents.Contains(poro), 120));
            Assert.Equal(1, PoroManager.instance.numPorosCaught);
            Assert.Equal(Constants.instance.FAST_GOLD, CurrencyManager.instance.currentGold);
            Assert.Equal(1, LaneManager.instance.numRowsCleared);

            // The lane's next row runs at the player and is bumped back up the lane.
            Assert.True(StandIn.RunUntil(() => lane3.laneContents.Count == 1, 300));
            RunBackToRightSideBehavior bump = lane3.laneContents[0].GetComponent<RunBackToRightSideBehavior>();
            Assert.True(StandIn.RunUntil(() => bump.enabled, 600));
            Assert.Equal(1, PoroManager.instance.numRowsBumped);
            Assert.Equal(1, PoroManager.instance.numPorosCaught);

            // Hits cost lives; the last one ends the run and the world slows to a stop.
            for (int lives = 2; lives >= 0; lives--)
            {
                HealthManager.instance.LoseLife();
                Assert.Equal(lives, HealthManager.instance.lives);
            }
            Assert.True(EndGameBehavior.instance.enabled);
            Assert.True(EndGameBehavior.instance.gameIsOver);
            Assert.True(StandIn.RunUntil(() => SpeedManager.instance.currentSpeed == 0f, 600));
            Assert.False(ControlsManager.PlayerCanGrab());
        }

        [Fact]
        public void APoroThatGetsPastThePlayerCostsALifeAndAGrabbedExtraLifeGivesItBack()
        {
            StartRun();
            SpawnManager lane3 = LaneManager.instance.spawns[3];

            // The catch that clears the lane reaches POROS_FOR_EXTRA_LIFE: an extra life drops into the lane.
            StoryHost.Press(StoryHost.lower, 2);
            Assert.True(StandIn.RunUntil(() => GameObject.Find("extraLifePickup(Clone)") != null, 120));
            GameObject pickup = GameObject.Find("extraLifePickup(Clone)");

            // The player steps out of the lane and lets its next poro run past: it costs a life.
            Assert.True(StandIn.RunUntil(() => lane3.laneContents.Count == 1 && ControlsManager.PlayerCanMove(), 300));
            StoryHost.Press(StoryHost.upper, 20);
            Assert.True(StandIn.RunUntil(() => HealthManager.instance.lives == 2, 1200));
            Assert.Equal(1, PoroManager.instance.numPorosCaught);
            GameObject thirdLife = LivesUIManager.instance.markers[2].transform.Find("fill").gameObject;
            Assert.True(StandIn.RunUntil(() => !thirdLife.activeSelf, 120));

            // Back in the lane, a tap grabs the extra life and pulls it in: the life comes back to the lives bar.
            StoryHost.Press(StoryHost.lower, 20);
            StoryHost.Press(StoryHost.lower, 2);
            Assert.True(StandIn.RunUntil(() => !pickup.activeSelf, 120));
            Assert.Equal(3, HealthManager.instance.lives);
            Assert.True(StandIn.RunUntil(() => thirdLife.activeSelf, 120));
        }

        [Fact]
        public void TheSignGrowsAsTheCameraPassesAndAGlitteringPoroComesSlowlyToThePlayer()
        {
            // The level puts a sign in lane 1 from its start; a cleared lane drops poro snax rather than a life or a teleport.
            GameObject player = StartRun(() =>
            {
                StoryHost.GameScreen();
                Scenes.universalManagersPrefab.GetComponent<Constants>().POROS_FOR_EXTRA_LIFE = 100;
                GameObject managers = GameObject.Find("_GameManagers");
                managers.GetComponent<PowerupManager>().numSnaxToSpawnBeforeTeleport = 9;
                LevelInfo level = managers.GetComponent<LaneManager>().summonersRiftInfo;
                level.specialSpawns = new[] { Enums.SpecialSpawnableObjects.UnderConstructionSign };
                level.specialSpawnLanes = new[] { 1 };
                level.specialSpawnStartRows = new[] { 0 };
                level.specialSpawnEndRows = new[] { -1 };
            });
            SpawnManager lane2 = LaneManager.instance.spawns[2];
            UnderConstructionSignBehavior sign = LaneManager.instance.spawns[1].laneContents[0].GetComponent<UnderConstructionSignBehavior>();
            Assert.True(StandIn.RunUntil(() => sign.length > 0f, 300));
            Assert.True(sign.transform.Find("back").localPosition.x > 0f);

            // Lane 3's catch drops the snax at the lane's edge, where it waits to come within reach.
            StoryHost.Press(StoryHost.lower, 2);
            Assert.True(StandIn.RunUntil(() => GameObject.Find("poroSnaxPickup(Clone)") != null, 120));
            GameObject snax = GameObject.Find("poroSnaxPickup(Clone)");
            Assert.True(StandIn.RunUntil(() => snax.transform.position.x - player.transform.position.x < 1.9f && ControlsManager.PlayerCanMove(), 1200));

            // Lane 2's catch brings in a new row; a grabbed snax glitters it, and it comes on at a slow poro's pace.
            StoryHost.Press(StoryHost.upper, 20);
            StoryHost.Press(StoryHost.upper, 2);
            Assert.True(StandIn.RunUntil(() => lane2.laneContents.Count == 0, 300));
            Assert.True(StandIn.RunUntil(() => lane2.laneContents.Count == 1 && ControlsManager.PlayerCanMove(), 300));
            GameObject poro = lane2.laneContents[0];
            StoryHost.Press(StoryHost.lower, 20);
            StoryHost.Press(StoryHost.lower, 2);
            Assert.True(StandIn.RunUntil(() => !snax.activeSelf && poro.GetComponent<PoroSnaxBehavior>().enabled, 300));
            float lead = poro.transform.position.x - player.transform.position.x;
            StandIn.Run(60);
            Assert.True(poro.transform.position.x - player.transform.position.x < lead);

            // Caught, it pays double.
            int gold = CurrencyManager.instance.currentGold;
            StoryHost.Press(StoryHost.upper, 20);
            StoryHost.Press(StoryHost.upper, 2);
            Assert.True(StandIn.RunUntil(() => !lane2.laneContents.Contains(poro), 300));
            Assert.Equal(gold + 2 * Constants.instance.FAST_GOLD, CurrencyManager.instance.currentGold);
        }
    }
}
