/*
 * Shows a friend leaderboard in a scrolling grid. On enable it asks the social manager for scores
 * and waits for OnFriendScoresFinished. On success it turns the UserData rank list into Entry
 * records, finds the player by id, sorts by rank, moves the player to the top and rebuilds every
 * cell from the prefab. A failed request shows the failure label and the add-friends prompt
 * instead. The loading symbol, failure label and add-friends object sit two levels above the grid
 * and are hidden at start and after each level load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using poro;
public class PopulateLeaderboardWindowGridBehavior : MonoBehaviour
{

	public GameObject leaderboardCellPrefab;
	public bool isResults;
	
	private List<Entry> scores;
	private UIWidget grid;
	private Transform gridTransform;
	private float cellHeight;
	private Entry playerEntry;
	private bool isLoading = false;

	private Transform meCell;
	
	private GameObject loadingSymbol;
	private GameObject failureLabel;
	private GameObject addFriends;
	private UILabel addFriendsLabel;
	
	private void Awake()
	{
		grid = GetComponent<UIWidget>();
		gridTransform = transform;
		// Fixed row spacing in grid units; it sets both each cell's y offset and the total grid
		// height.
		cellHeight = 40;
		Transform windowTransform = transform.parent.parent;
		loadingSymbol = windowTransform.Find("loading symbol").gameObject;
		failureLabel = windowTransform.Find("failure label").gameObject;
		addFriends = windowTransform.Find("add friends").gameObject;
		addFriendsLabel = addFriends.transform.Find("text").GetComponent<UILabel>();
		
		loadingSymbol.SetActive(false);
		failureLabel.SetActive(false);
		addFriends.SetActive(false);
	}
	
	private void OnLevelWasLoaded(int level)
	{
		scores = null;
		isLoading = false;
		loadingSymbol.SetActive(false);
		failureLabel.SetActive(false);
		addFriends.SetActive(false);
	}
	
	private void OnDisable()
	{
		isLoading = false;
	}
	
	private void OnEnable()
	{
		Debug.Log("Leadgrid------");
		// A fetch starts when nothing is loaded and no request is pending, or when more than 120
		// real-time seconds have passed since UserData.RankTime.
		if((scores==null && !isLoading)||Time.realtimeSinceStartup-UserData.RankTime>120)
		{
			loadingSymbol.SetActive(true);
			failureLabel.SetActive(false);
			Debug.Log("Leadgrid------");
			// OnScoresLoaded removes this handler again, so each request is heard once.
			SocialGamingManager.instance.OnFriendScoresFinished+=OnScoresLoaded;
			// 增加排行榜游戏类型
			SocialGamingManager.instance.SetUpFriendScores(Constants.instance.INFINITE_MODE_LEADERBOARD_INDEX);
			isLoading = true;
		}
		
		string siteName = Localization.Get("leaderboards game center");
		
		siteName = Localization.Get("leaderboards google play");
		addFriendsLabel.text = string.Format(Localization.Get("leaderboards add friends"), siteName).ToUpper();
		
		addFriends.SetActive(false);
	}
	
	private void OnScoresLoaded(bool success)
	{
		SocialGamingManager.instance.OnFriendScoresFinished-=OnScoresLoaded;
		if(success)
		{
			SetEntries();
		}
		else
		{
			loadingSymbol.SetActive(false);
			failureLabel.SetActive(true);
			addFriends.SetActive(true);
		}
	}
	
	private List<Rank_char> rankList=new List<Rank_char>();
	
	private void SetEntries()
	{
		// A fresh list replaces any earlier scores. playerEntry is assigned only on a match;
		// otherwise it keeps the entry from an earlier load.
		scores = new List<Entry>();

		
		rankList=UserData.RankLeaderInfiniteArray;
		if(rankList.Count>0)
		{
			foreach(var score in rankList)
			{
				Entry newEntry=new Entry(score.char_name,Convert.ToInt32(score.score),score.rank_id,score.char_id);
				scores.Add(newEntry);
				if(newEntry.CharId==UserData.id)
				{
					Debug.Log("************Found the player entry!************");
					playerEntry=newEntry;	
				}
			}
		}
		PopulateGrid();
	}
	
	private void PopulateGrid()
	{
		loadingSymbol.SetActive(false);
		
		// Sorts in ascending rank order, so ranks 3, 1, 2 become 1, 2, 3. If the player holds rank
		// 3, the step below turns that into 3, 1, 2.
		scores.Sort( 
		    delegate(Entry x, Entry y)
		    {
		        return x.Rank.CompareTo(y.Rank);
		    }
		);
		
		// always put the player at the top
		if(scores.Count > 1)
		{
			Entry playerCell = null;
			foreach(var _entry in scores)
			{
				if(playerEntry != null && _entry.CharId == playerEntry.CharId)
				{
					playerCell = _entry;
				}
			}
			
			if(playerCell != null)
			{
				scores.Remove(playerCell);
				scores.Insert(0, playerCell);
			}
		}
		// Old cells are collected first and destroyed afterwards, so the loop never changes the
		// children it is walking. Detaching the parent takes them out of the grid at once, because
		// Destroy only completes at the end of the frame.
		List<GameObject> oldCells = new List<GameObject>();
		foreach(Transform child in gridTransform)
		{
			if(child.name.StartsWith("leaderboard cell "))
			{
				oldCells.Add(child.gameObject);
			}
		}
		foreach(GameObject oldCell in oldCells)
		{
			oldCell.transform.parent = null;
			Destroy(oldCell);
		}
		for(int i = 0; i < scores.Count; i++)
		{
			// Cells are named by 1-based position; earlier cells are removed above, so every
			// cell is built again here.
			string cellName = string.Format("leaderboard cell {0}", (i + 1).ToString());
			if(gridTransform.Find(cellName) == null)
			{
				// add a cell
				GameObject cellGO = Instantiate(leaderboardCellPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				Transform cell = cellGO.transform;
				cellGO.name = cellName;
				cell.parent = gridTransform;
				cell.localScale = Vector3.one;
				// Rows stack downward at 40 units each, so the third cell (i = 2) sits at y = -80.
				cell.localPosition = new Vector3(0.0f, i * -cellHeight, 50f);
				UIWidget widget = cell.GetComponent<UIWidget>();
				// Anchoring both sides to the grid stretches each cell to the grid's width.
				widget.leftAnchor.target = widget.rightAnchor.target = gridTransform;
				PopulateCell(cell, i);
			}
		}
		
		// The grid height covers every row; for example, 12 entries give 480. The scroll view and
		// scroll bar are enabled only with 13 or more entries.
		grid.height = Mathf.CeilToInt(cellHeight * scores.Count);
		bool needsScrolling = scores.Count >= 13;
		gridTransform.parent.GetComponent<UIScrollView>().enabled = needsScrolling;
		gridTransform.parent.parent.Find("scroll bar area/scroll bar").GetComponent<UIScrollBar>().enabled = needsScrolling;
	}
	
	private void PopulateCell(Transform cell, int i)
	{ 
		// adjust coloring for "you"
		bool isMe = scores[i].CharId == UserData.id;
		
		{
			// With isResults the sprite name gets a "results-" prefix, and only the plain
			// leaderboard restyles the dividers.
			cell.GetComponent<UISprite>().spriteName = string.Format("{0}leaderboard-ranking-{1}", (!isResults ? string.Empty : "results-"), ( "you"));
		}
		
		if(!isResults)
		{
			UISprite divider1 = cell.Find("divider 1").GetComponent<UISprite>();
			string dividerSpriteName = string.Format("leaderboard-{0}-marker", ("you"));
			cell.Find("divider 2").GetComponent<UISprite>().spriteName = dividerSpriteName;
			divider1.spriteName = dividerSpriteName;
		}
		
		// rank # label
		UILabel rangeLabel = cell.Find("rank").GetComponent<UILabel>();
		rangeLabel.text = NumberFormatTool.FormattedNumber(scores[i].Rank);
		
		// name label
		UILabel nameLabel = cell.Find("name").GetComponent<UILabel>();
		nameLabel.text = !isMe ? scores[i].PlayerName : Localization.Get("leaderboards me") + scores[i].PlayerName;
		
		// score label
		UILabel scoreLabel = cell.Find("score").GetComponent<UILabel>();
		scoreLabel.text = NumberFormatTool.FormattedNumber(scores[i].Score);
		
		if(isMe)
		{
			meCell = cell;
			nameLabel.color = Color.red;
			rangeLabel.color = Color.red;
			scoreLabel.color = Color.red;
		}
	}
	
	/// <summary>
	/// Holds one leaderboard row built from a Rank_char record: display name, numeric score, rank
	/// and character id.
	/// </summary>
	private class Entry
	{	
		private string playerName;
		private int score;
		private int rank;
		private int charId;
		
		
		public Entry(string _playerName, int _score, int _rank,int _charId)
		{
			playerName = _playerName;
			score = _score;
			rank = _rank;
			charId=_charId;
		}

		public string PlayerName	{	
			get {	
				return playerName;	
			}
			set {	
				playerName=value;	
			}
		}
		public int Score	{	
			get {	
				return score;	
			}
			set {	
				score=value;	
			}
		}
		public int Rank	{	
			get {	
				return rank;	
			}
			set {	
				rank=value;	
			}
		}
		public int CharId	{	
			get {	
				return charId;	
			}
			set {	
				charId=value;	
			}
		}
	}
}
