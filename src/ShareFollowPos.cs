/*
 * Sets the static screenshot rectangle to the horizontal span between the child objects "left" and
 * "right", as seen by the UI camera. With no camera it keeps its default: the left half of the
 * screen at full height.
 */
using UnityEngine;

public class ShareFollowPos : MonoBehaviour {
    Transform leftObject;
    Transform rightObject;
    public static Rect shotRect = new Rect(0, 0, Screen.width / 2, Screen.height);

	// Use this for initialization
	void Start () {
        if (UICamera.mainCamera != null)
        {
            Vector3 screenLeft = UICamera.mainCamera.WorldToScreenPoint(leftObject.position);
            Debug.Log("screenLeft:" + screenLeft);
            Vector3 screenRight = UICamera.mainCamera.WorldToScreenPoint(rightObject.position);
            Debug.Log("screenRight:" + screenRight);
            // For example, screen x values of 100 and 500 give a rectangle starting at 100 that is
            // 400 wide.
            shotRect = new Rect(screenLeft.x, 0, screenRight.x - screenLeft.x, Screen.height);
            Debug.Log("shotRect" + shotRect);
        } 
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void Awake()
    {
        leftObject = transform.FindChild("left");
        rightObject = transform.FindChild("right");
    }
}
