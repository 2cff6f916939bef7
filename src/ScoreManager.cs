using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	private int _score;										// gems
	public int nextLifeScore;                               // gems
	private int _highScore;

	// 'score' IS GEMS
	// 'highScore' IS WHAT WE USUALLY THINK OF AS 'score'
	public int score
	{
		get { return _score; }
		set
		{
			int scoreDifference = value - _score;
			
			_score = value;
			nextLifeScore += scoreDifference;
		}
	}
	public int highScore
	{
		get { return _highScore; }
		set
		{
			// Every assignment writes the value to save data immediately.
			_highScore = value;
			SaveDataManager.instance.SetInt(Constants.instance.HIGH_SCORE_KEY, _highScore, false, false);
		}
	}

	// lifecycle
	void Awake ()
	{
	
	}
	
	void OnEnable()
	{
		Initialize();
	}

	void OnLevelWasLoaded(int level)
	{
		Initialize();
	}

	// initialization.
	void Initialize()
	{
		_score = 0;
		nextLifeScore = 0;
	}
}
