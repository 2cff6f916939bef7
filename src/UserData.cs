/*
 * Keeps the player's profile, ranking lists and per-stage best numbers in static fields shared by
 * the whole game. Each profile property writes through to SaveDataManager on every set, using a
 * key from ConstData, while its getter only returns the cached field, so nothing here loads saved
 * values back. removeMineData can strip the player's own entry from a leaderboard that other code
 * fills, and savaStageBestNum writes the whole per-stage array out in one pass.
 */
using UnityEngine;
using poro;
using System.Collections.Generic;

public class UserData: MonoBehaviour{
	private static string _nickName = string.Empty;
	private static int _id;
	private static string _description;
	private static    int _rankGame;
	private static int _rankInfinite;
	private static bool _bServerNameInit;
	/// <summary>
	/// Finds the first entry whose char_id equals id and removes only that one, and an empty list
	/// or no match leaves the list unchanged.
	/// </summary>
	public static void removeMineData(){
		Rank_char mine=null;
		foreach(Rank_char tempData in UserData.RankLeaderInfiniteArray){
			if(tempData.char_id==UserData.id){
				mine=tempData;
				break;
			}
		}
		// Removal waits until after the loop because changing a List while foreach walks it
		// throws.
		if(mine!=null){
			UserData.RankLeaderInfiniteArray.Remove(mine);
		}
	}
	public static List<string> nickPre=new List<string>();
	public static List<string> nickEnd=new List<string>();
	public static Dictionary<string,int> nickCheck=new Dictionary<string,int>();
	public static int RankTime=-5*60;
	public static List<Rank_char> RankLeaderGameArray=new List<Rank_char>();
	public static List<Rank_char> RankLeaderInfiniteArray=new List<Rank_char>();
	public static bool hasLogined=false;
	/// <summary>
	/// Trims a random prefix and a random suffix and joins them, and with int arguments
	/// Random.Range excludes its upper bound, so indexes stay in range. Both lists must be
	/// non-empty first.
	/// </summary>
	public static string getRandomName(){
		int tempIndexPre=UnityEngine.Random.Range(0,nickPre.Count);
		int tempIndexEnd=UnityEngine.Random.Range(0,nickEnd.Count);
		return nickPre[tempIndexPre].Trim()+nickEnd[tempIndexEnd].Trim();
	}
	#region 接口数据
	public static string klsso="SSO_TOKEN_PLACEHOLDER";
	public static int kluid=768549302;
	
	#endregion
	
	
	#region 本地数据存储
	public static string nickname{
		get{return _nickName;}
		set{
			_nickName=value;
			SaveDataManager.instance.SetString(ConstData.SELTENOR_USER_NAME,value);
		}
	}
	public static int id{
		set{
			_id=value;
			SaveDataManager.instance.SetInt(ConstData.SELTENOR_USER_ID,value);
		}
		get{
			return _id;
		}
	}
	public static string description{
		get{
			return _description;
		}
		set{
			_description=value;
			SaveDataManager.instance.SetString(ConstData.SELTENOR_USER_DESCRIPTION,value);
		}
	}
	public static int rankGame{
		get{
			return _rankGame;
		}
		set{
			_rankGame=value;
			SaveDataManager.instance.SetInt(ConstData.SELTENOR_USER_RANK_GAME,value);
		}
	}
	public static int rankInfinite{
		get{
			return _rankInfinite;
		}
		set{
			_rankInfinite=value;
			SaveDataManager.instance.SetInt(ConstData.SELTENOR_USER_RANK_INFINITE,value);
		}
	}
	public static bool bShowInfiniteShare=false;
	public static bool bShowBoss=false;
	public static bool bShowLastBoss=false;
	public static bool bShowBestNum=false;
	public static int curStageBestNum=0;
	/// <summary>
	/// Holds one slot per stage at indexes 0 to 10, and savaStageBestNum casts each index to
	/// Enums.BackgroundAreas to build its save key.
	/// </summary>
	public static int[] numBestEveryStage=new int[11];
	#endregion

	public static bool bServerNameInit{
		get{
			return _bServerNameInit;
		}
		set{
			_bServerNameInit=value;
			SaveDataManager.instance.SetBool(ConstData.SELTENOR_USER_NAME_SERVER_INIT, value);
		}
	}
	/// <summary>
	/// Each key is "seltenor-" plus the enum name, for example "seltenor-" followed by the name of
	/// area 0. Renaming an enum member orphans its saved value.
	/// </summary>
	public static void savaStageBestNum(){
		// Writes all 11 slots, and an index that the enum does not define becomes its digits in
		// the key.
		for(int i=0,max=numBestEveryStage.Length;i<max;i++){
			SaveDataManager.instance.SetInt("seltenor-"+((Enums.BackgroundAreas)i).ToString(),(numBestEveryStage[i]));
		}
	}
	
	// 渠道分配包名
	public static string packageName="testFromPc";
	
}
