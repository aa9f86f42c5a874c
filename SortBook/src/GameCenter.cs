/*
 * Keeps a single persistent object that signs the local player in to the platform's social service
 * and loads the scores of a fixed leaderboard. Init creates that object, marks it to survive scene
 * loads and throws if one already exists, so it must be called only once. Unity then runs Start on
 * the new component. Start begins authentication and the score load together, without waiting for
 * either. ReportLevel only logs the score.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class GameCenter : MonoBehaviour
{
    public static void Init()
    {
        CreateDelegateObj();
    }
    private static string lv_leaderBoardID = "High_Score";
    private const string ObJ_NAME = "GAMECENTER_UNDESTROY_GAMEOBJECT";
    private static void CreateDelegateObj()
    {
        if (GameObject.FindObjectOfType<GameCenter>() == null)
        {
            GameObject obj = new GameObject(ObJ_NAME);
            obj.AddComponent<GameCenter>();
            DontDestroyOnLoad(obj);
        }
        else
        {
            // A second Init throws instead of creating a duplicate that would authenticate and
            // load scores again.
            throw new Exception("Already have Gamecenter Gameobject");
        }
    }
    ILeaderboard leaderboard;
    // Use this for initialization
    void Start()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
            }
            else
                Debug.Log("Authentication failed");
        });


        leaderboard = Social.CreateLeaderboard();
        leaderboard.id = lv_leaderBoardID;
        leaderboard.LoadScores(result =>
        {
            Debug.Log("Received " + leaderboard.scores.Length + " scores");
            foreach (IScore score in leaderboard.scores)
                Debug.Log(score);
        });
    }

    public static void ReportLevel(long lv)
    {
        Debug.Log("Reporting score " + lv + " on leaderboard " + lv_leaderBoardID);

    }
    public static void OpenLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
