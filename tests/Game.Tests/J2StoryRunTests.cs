using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J2, a story run.</summary>
    public class J2StoryRunTests
    {
        [Fact]
        public void StoryRunProbe()
        {
            SetupHost.Start(4, StoryHost.GameScreen);
            GameObject player = ChampionManager.instance.player;
            System.Console.WriteLine("---- started " + player.name + " lives " + HealthManager.instance.lives);
            TutorialSequenceBehavior.instance.hasSeenTutorial = true;
            for (int i = 0; i < 12; i++)
            {
                StandIn.Run(30);
                string s = "t=" + Time.time + " cam " + CameraManager.instance.cameraTarget.position.x + " spd " + SpeedManager.instance.currentSpeed + " player " + player.transform.position + " lives " + HealthManager.instance.lives;
                for (int l = 1; l <= 5; l++)
                    foreach (GameObject p in LaneManager.instance.spawns[l].laneContents) s += " | L" + l + " " + p.transform.position.x;
                System.Console.WriteLine(s);
            }
        }
    }
}
