// Replaces NGUI's UISpriteAnimation: shows the sprites of spriteNames one after another on the
// UISprite beside it, framesPerSecond a second in real time, looping if loop is set. (NGUI reads
// the sprites from the atlas by a name prefix; the art is a placeholder, so they are listed here.)
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	public string[] spriteNames = new string[0];

	int mIndex;
	float mDelta;
	bool mActive = true;

	void Update()
	{
		if (!mActive || spriteNames.Length < 2 || framesPerSecond <= 0) return;
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / framesPerSecond;
		while (rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= spriteNames.Length)
			{
				mIndex = 0;
				mActive = loop;
			}
		}
		if (mActive) ShowFrame();
	}

	/// <summary>
	/// Shows the first sprite and plays again.
	/// </summary>
	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (spriteNames.Length > 0) ShowFrame();
	}

	void ShowFrame()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = spriteNames[mIndex];
	}
}
