/*
 * Each SoftUpdate checks whether this fence's x is more than 6 units left of the main camera's x
 * and, if so, moves it to 3 units right of fenceToLink, keeping y and z.
 */
using UnityEngine;

public class FenceLoopBehavior : MonoBehaviour
{
    public Transform fenceToLink;
    private Transform myTransform;
    private Transform cameraTransform;

    private void Awake()
    {
        myTransform = transform;
        // The camera transform is cached once; CameraManager must already exist when Awake runs.
        cameraTransform = CameraManager.instance.main.transform;
    }

    private void OnEnable()
    {
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        Debug.Log("WHY AM I UPDATING?!", gameObject);
        var position = myTransform.position;
        // With the camera at x 10, the jump happens once this fence's x drops below 4.
        if (position.x < cameraTransform.position.x - 6f)
        {
            myTransform.position = new Vector3(fenceToLink.position.x + 3f, myTransform.position.y, myTransform.position.z);
        }
    }
}
