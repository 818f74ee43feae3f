/*
 * Connects to the platform's social service for leaderboards. At Start it authenticates the local
 * user, first making Google Play Games the active platform on Android. After a successful login on
 * iPhone it loads friends, achievements and descriptions, only to log them. Posting a score and
 * opening the leaderboard both log in first when needed, call themselves again on success, and
 * show a message box on failure.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using GooglePlayGames;

public class PlayerCenter : MonoBehaviour
{
    /// <summary>
    /// Leaderboard identifier passed to Social.ReportScore.
    /// </summary>
    const string leaderBoardID = "LEADERBOARD_ID";
    public MessageBoxController msgBox;
    public void Init()
    {
        // Activate must come before Authenticate so that Social routes the login to Google Play
        // Games; other platforms use Unity's default Social implementation.
        if (Application.platform == RuntimePlatform.Android)
        {
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(HandleAuthenticated);
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
        Debug.Log("[PlayerCenter]Init");
    }

    void HandleAuthenticated(bool success)
    {
        Debug.Log("*** HandleAuthenticated: success = " + success);

        // These loads run only on iPhone after a successful login and only log their results.
        if (success && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Social.localUser.LoadFriends(HandleFriendsLoaded);

            Social.LoadAchievements(HandleAchievementsLoaded);

            Social.LoadAchievementDescriptions(HandleAchievementDescriptionsLoaded);
        }
    }

    void HandleFriendsLoaded(bool success)
    {
        Debug.Log("*** HandleFriendsLoaded: success = " + success);

        foreach (IUserProfile friend in Social.localUser.friends)
        {
            Debug.Log("* friend = " + friend.ToString());
        }
    }

    void HandleAchievementsLoaded(IAchievement[] achievements)
    {
        Debug.Log("* HandleAchievementsLoaded");

        foreach (IAchievement achievement in achievements)
        {
            Debug.Log("* achievement = " + achievement.ToString());
        }
    }


    void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
    {
        Debug.Log("*** HandleAchievementDescriptionsLoaded");

        foreach (IAchievementDescription achievementDescription in achievementDescriptions)
        {
            Debug.Log("* achievementDescription = " + achievementDescription.ToString());
        }
    }

    void Start()
    {
        Init();
    }
    public void PostScore2Leaderboard(int score)
    {
        // Exceptions thrown while these calls run are logged as warnings rather than passed on to
        // the caller.
        try
        {
            if (Social.localUser.authenticated)
            {
                Debug.Log("ReportScore");
                Social.ReportScore(score, leaderBoardID, (success) =>
                {
                    Debug.Log("[PlayerCenter]PostScore2Leaderboard " + (success ? " Success" : " Fail"));
                });
            }
            else
            {
                // On success the method calls itself, which now takes the authenticated branch and
                // reports the score; a failed login shows the message box and stops there.
                Social.localUser.Authenticate((bool success) =>
                 {
                     Debug.Log("[PlayerCenter]Authentication Success " + (success ? " Success" : " Fail"));
                     if (success)
                     {
                         PostScore2Leaderboard(score);
                     }
                     else
                     {
                         msgBox.ShowMsgBox("Google Play", "Authenticating failed");
                     }
                 });
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public void ShowLeaderboard()
    {
        try
        {
            // Same pattern as posting a score: open the UI when logged in, otherwise log in and
            // call this method again on success.
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate((bool success) =>
                 {
                     Debug.Log("[GameServices]Authentication Success " + (success ? " Success" : " Fail"));
                     if (success)
                     {
                         ShowLeaderboard();
                     }
                     else
                     {
                         msgBox.ShowMsgBox("Google Play", "Authenticating failed");
                     }
                 });
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }

    }
}
