/*
 * Holds the string keys that UserData passes to SaveDataManager when it saves each user property,
 * so changing a key here stops earlier saved values from matching.
 */
using UnityEngine;

public class ConstData{
    public static string SELTENOR_USER_NAME="SELTENOR_USER_NAME";
    public static string SELTENOR_USER_ID="SELTENOR_USER_ID";
    public static string SELTENOR_USER_DESCRIPTION="SELTENOR_USER_DESCRIPTION";
    public static string SELTENOR_USER_RANK_GAME="SELTENOR_USER_RANK_GAME";
    public static string SELTENOR_USER_RANK_INFINITE="SELTENOR_USER_RANK_INFINITE";
    public static string SELTENOR_USER_NAME_SERVER_INIT="SELTENOR_USER_NAME_SERVER_INIT ";

}
