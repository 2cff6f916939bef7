/*
 * Recycles a scrolling background chunk. Once the chunk falls more than 6 units behind the camera,
 * it jumps to 3 units past the chunk it is linked to. While the background manager is
 * transitioning, the manager is told about the move.
 */
using UnityEngine;

public class BackgroundLoopBehavior : MonoBehaviour
{
	public Transform backgroundToLink;
	
	private Transform myTransform;

    private Transform cameraTransform;

    private Transform extraTopTransform;

    private SetBackgroundChunkBehavior background;
	
	private void Awake ()
	{
		this.myTransform = this.transform;

        this.cameraTransform = CameraManager.instance.main.transform;

        this.extraTopTransform = this.myTransform.Find("background/right/extra top");

        this.background = this.GetComponent<SetBackgroundChunkBehavior>();
	}

    void OnEnable()
    {
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
	{
		if ((this.myTransform.position.x) < (this.cameraTransform.position.x - 6f))
        {
            // For example, with the camera at x 20, a chunk at x 13.9 qualifies and is moved to
            // backgroundToLink.x + 3.
            this.myTransform.position = new Vector3(this.backgroundToLink.position.x + 3f, this.myTransform.position.y, this.myTransform.position.z);

            if (BackgroundManager.instance.isTransitioning)
                BackgroundManager.instance.UpdateBackgroundChunk(this.gameObject.name);

            // SetUnderConstructionSign is called with true and then with false on every jump.
            this.background.SetUnderConstructionSign(true);
            this.background.SetUnderConstructionSign(false);

            // When this chunk's "extra top" part sits at local x 1.5 or more, the extra-top
            // position of every chunk in the manager is reset to 0.
            if (this.extraTopTransform.localPosition.x >= 1.5f)
            {
                int i = 0;
                BackgroundManager bm = BackgroundManager.instance;
                SetBackgroundChunkBehavior[] chunks = bm.backgroundChunks;

                // The loop covers chunks two at a time and the check after it covers an odd last
                // chunk. With 5 chunks, the loop covers 0 to 3 and leaves i at 4, so chunk 4 is
                // handled next. With 4 chunks, i ends at 4 and nothing more is done. With 0
                // chunks, the loop does not run.
                for (i = 0; i < chunks.Length - 1; i += 2)
                {
                    chunks[i].SetTopExtraPosition(0);
                    chunks[i + 1].SetTopExtraPosition(0);
                }

                if (i != chunks.Length)
                {
                    chunks[i].SetTopExtraPosition(0);
                }
            }
        }
	}
}
