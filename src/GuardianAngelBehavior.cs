using UnityEngine;

/// <summary>
/// The Guardian Angel item on the player. Enabled in place of the game over: the run is
/// soft-paused while an angel poro flies in from where the last life was lost and shoots its
/// arrow; its ResumeGame gives one life back and restarts the run. Until the angel has joined a
/// lane (it then clears isReviving) the poros run off the screen and wait there.
/// </summary>
public class GuardianAngelBehavior : MonoBehaviour
{
	[HideInInspector]
	public bool isReviving;

	/// <summary>
	/// Where the poro that took the last life left the screen.
	/// </summary>
	[HideInInspector]
	public Vector3 deathPosition;

	/// <summary>
	/// True when no poro in any lane is left of the screen's right edge.
	/// </summary>
	public bool allPorosOffScreen
	{
		get
		{
			float rightEdge = Camera.main.transform.position.x + 1.6f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			for (int i = 0; i < LaneManager.instance.spawns.Length; i++)
			{
				foreach (GameObject content in LaneManager.instance.spawns[i].laneContents)
				{
					if (content.name.Contains("poro") && content.transform.position.x < rightEdge)
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	private void OnEnable()
	{
		isReviving = true;
		SoftPauseScript.softPaused = true;
		PrefabManager.instance.ObjectPool("angelPoro").Spawn(deathPosition);
	}

	/// <summary>
	/// Called by the angel poro after its arrow has reached the player.
	/// </summary>
	public void ResumeGame()
	{
		HealthManager.instance.lives = 1;
		LivesUIManager.instance.UpdateUI(1, false);
		LivesUIManager.instance.PlayGuardianAngelSequence();
		SoftPauseScript.softPaused = false;
		enabled = false;
	}
}
