/*
 * Animates a floating text label that scales up, drifts, then fades out and returns itself to a
 * pool. OnEnable resets alpha, the fade delay and the scale tween, then subscribes SoftUpdate to
 * the soft-update handler. OnDisable unsubscribes it, so movement and fading run only while the
 * component is enabled.
 */
using UnityEngine;

public class BonusTextEffectBehavior : MonoBehaviour
{
	public float xSpeed;
	public float ySpeed;
	
	public float fadeSpeed;
	public float fadeDelay;
	public float fadeSpeedMultiplier;
	
	public UILabel text;
	
	private float currentDelay;

	public float scaleUpStartValue;
	public float scaleUpEndValue;
	public float scaleUpTime;

	private Transform myTransform;

	private TweenScale tweenScale;
	
	private void Awake()
	{
		myTransform = transform;

		text = myTransform.Find( "text" ).GetComponent<UILabel>();

		tweenScale = GetComponent<TweenScale>();
	}
	
	private void OnEnable()
	{
		// Restores full opacity because a pooled object reused after fading would otherwise still
		// be at alpha zero.
		text.color = new Color( text.color.r, text.color.g, text.color.b, 1 );
		currentDelay = fadeDelay;

		myTransform.localScale = new Vector3( scaleUpStartValue, scaleUpStartValue, 1f );
		tweenScale.enabled = false;
		tweenScale.from = new Vector3( scaleUpStartValue, scaleUpStartValue, 1f );
		tweenScale.to = new Vector3( scaleUpEndValue, scaleUpEndValue, 1f );
		tweenScale.duration = scaleUpTime;
		// Rewinds the tween so every reuse starts from scaleUpStartValue rather than from where
		// the last play ended.
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();

		SoftPauseScript.instance.AddToHandler( Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler( SoftUpdate ) );
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));

	}
	
	private void SoftUpdate( GameObject dispatcher )
	{
		myTransform.Translate( new Vector3( xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0f )  );
		
		if( currentDelay > 0f )
		{
			currentDelay = Mathf.Max( 0f, currentDelay - Time.deltaTime );
		}
		else
		{
			// After the delay this second translate adds to the first, so horizontal speed doubles
			// and vertical speed becomes ySpeed times one plus fadeSpeedMultiplier.
			myTransform.Translate( new Vector3( xSpeed * Time.deltaTime, ySpeed * fadeSpeedMultiplier * Time.deltaTime, 0f )  );

			//Fade out.
			text.color = new Color( text.color.r, text.color.g, text.color.b, text.color.a - fadeSpeed * Time.deltaTime );
			if( text.color.a <= 0f )
			{
				text.color = new Color( text.color.r, text.color.g, text.color.b, 0f );
				this.enabled = false;

				// The pool lookup strips the "(Clone)" suffix Unity adds to instantiated names;
				// with no matching pool the object is destroyed instead.
				GameObjectPool currentPool = PrefabManager.instance.ObjectPool( this.gameObject.name.Replace( "(Clone)", string.Empty ) );

				if( currentPool != null )
				{
					currentPool.Unspawn( this.gameObject );
				}
				else
				{
					Destroy( this.gameObject );
				}
			}
		}
	}
}
