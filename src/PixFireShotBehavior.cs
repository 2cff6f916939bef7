/*
 * On enable, spawns one missile at Pix's position with zero rotation and then disables itself.
 * While the boss is being hit, it spawns nothing and stays enabled, so setting enabled to true
 * again does not run OnEnable.
 */
using UnityEngine;

public class PixFireShotBehavior : MonoBehaviour
{
	private Transform myTransform;



	private GameObjectPool shotPool;



	private void Awake() {
		myTransform = transform;

		shotPool = PrefabManager.instance.ObjectPool("missile");
	}

	void OnEnable () {
        if(! LuluBossManager.instance.isBeingHit) {
    		float rotation = 0f;
    		shotPool.Spawn(myTransform.position, Quaternion.Euler(new Vector3(0f, 0f, rotation)));
            enabled = false;
        }
	}
}
