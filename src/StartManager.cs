/*
 * Prepares the start screen: it resets several PlayerPrefs values, picks the scene name LoadLevel
 * will open from CheckLevel, and sets up Play Games sign-in. Showing the leaderboard signs in
 * first when needed, then reports the stored best score before opening the board.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


public static class GPGSIds
{
    public const string leaderboard_best_score = "LEADERBOARD_ID_PLACEHOLDER";
}
public class StartManager : MonoBehaviour
{
    public string currentLevel;
    public string rateUrl = "https://play.google.com/store/apps/details?id=com.elverio.darts";

    void Start ()
    {
        //Pencil
        PlayerPrefs.SetInt("IconPencil", 3);

        //Stage
        PlayerPrefs.SetInt("Stage", 1);

        // Above 5 picks scene 6 to 22, because Random.Range with ints excludes the upper bound; 0
        // or below gives 1; 1 to 5 is used as is, so CheckLevel 3 loads scene "3".
        if (PlayerPrefs.GetInt("CheckLevel") > 5)
        {
            //Random
            int i = Random.Range(6, 23);
            currentLevel = "" + i;

        }
        else if (PlayerPrefs.GetInt("CheckLevel") <= 0)
        {
            //Level 1
            int i = 1;
            currentLevel = "" + i;
        }
        else
        {
            int i = PlayerPrefs.GetInt("CheckLevel");
            currentLevel = "" + i;
        }

        //Score
        PlayerPrefs.SetInt("Score", 0);

        PlayerPrefs.SetInt("CountPlayNow", 9);

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .Build();
        // Play Games is initialized and activated before the Social calls below, which then go
        // through it.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        SignIn();
    }
    public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
        });
    }

    public void OnLeaderboardShow()
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_best_score);
        }
        else
        {
            // The score is reported only after a successful sign-in here; a user who is already
            // signed in sees the board with no report.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    OnAddScoreToLeaderboard(GPGSIds.leaderboard_best_score, PlayerPrefs.GetInt("BestScore"));
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_best_score);
                }
            });
        }

    }


    public void OnAddScoreToLeaderboard(string leaderboardID, long inscore)
    {
        Social.ReportScore(inscore, leaderboardID, (bool success) =>
        {
        });
    }

    public void LoadLevel ()
    {
        //Load Level
        SceneManager.LoadScene (currentLevel);
    }

    public void RateApp()
    {
        Application.OpenURL(rateUrl);
    }
}
