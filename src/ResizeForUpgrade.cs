/*
 * On the first soft update after being enabled, copies the upgrade manager's poro hitbox center
 * and size onto this BoxCollider. It then disables itself, so the resize runs once per enable.
 */
using UnityEngine;

public class ResizeForUpgrade : MonoBehaviour
{
	private BoxCollider _bc;
	
	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		if (_bc == null) _bc = GetComponent<BoxCollider>();
		
		_bc.center = UpgradeManager.instance.poroHitboxCenter;
		_bc.size = UpgradeManager.instance.poroHitboxSize;
		
		enabled = false;
	}
}
