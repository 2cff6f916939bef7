/*
 * Shows splash panels one after another. Each is shown for delay seconds, then fades out over
 * transitionDuration while the next is already enabled. Panels after the first are reached only
 * when the language is Chinese. Otherwise, or at the last panel, isComplete turns true and the
 * component stays on that panel.
 */
using UnityEngine;


public class SplashScreenTransitionBehavior : MonoBehaviour
{	
	public UIPanel[] splashScreenPanels;
	
	public float delay = 1.0f;
	public float transitionDuration = 0.5f;
	
	private bool _isComplete;
	
	public bool isComplete { get { return _isComplete; } }
	
	private float _displayTime, 
		_transitionTime;
	
	private bool _isDisplaying, 
		_isTransitioning;
	
	private int _currentPanelIndex, 
		_nextPanelIndex;
	
	private void Start()
	{
		_isComplete = false;
		
		_displayTime = 0.0f;
		
		_isDisplaying = false;
		
		_transitionTime = 0.0f;
		
		_isTransitioning = false;
		
		_currentPanelIndex = 0;
		
		_nextPanelIndex = -1;
		
		for(int i = splashScreenPanels.Length - 1; i >= 0; i--)
		{
			splashScreenPanels[i].enabled = false;
		}
		
		splashScreenPanels[_currentPanelIndex].enabled = true;
	}
	
	private void Update()
	{	
		if(_isTransitioning)
		{
			_transitionTime += Time.deltaTime;
				
			if(_transitionTime >= transitionDuration)
			{
				_transitionTime = 0.0f;
				
				_isTransitioning = false;
				
				_displayTime = 0.0f;
				
				splashScreenPanels[_currentPanelIndex].enabled = false;
				
				_currentPanelIndex = _nextPanelIndex;
					
				_nextPanelIndex = -1;
					
			}
			else
			{
				splashScreenPanels[_currentPanelIndex].alpha = Mathf.Lerp(1.0f, 0.0f, _transitionTime / transitionDuration);
			}
		}
		else
		{
			_displayTime += Time.deltaTime;

			if(_displayTime >= delay)
			{
				// With delay 1 and transitionDuration 0.5, three panels in Chinese finish after
				// about 1 + 0.5 + 1 + 0.5 + 1 = 4 seconds.
				if(_currentPanelIndex >= (splashScreenPanels.Length - 1) || !OptionsManager.IsLanguageChinese)
				{
					_isComplete = true;
				}
				else
				{
					TransitionToPanel(_currentPanelIndex + 1);
				}
			}
		}
	}
	
	private void TransitionToPanel(int panelIndex)
	{
		_nextPanelIndex = panelIndex;
		splashScreenPanels[_nextPanelIndex].enabled = true;
		_isTransitioning = true;
		_transitionTime = 0.0f;
	}
}
