/*
 * Runs the flow of one level. It restores score, stage and lives from stored preferences, keeps
 * the score text current, and reacts when other scripts report level complete or game over. Level
 * complete stores the score and, after a second, loads the next scene, named by its level number.
 * Game over picks the scene to retry, hides life icons and shows an interstitial ad or a result
 * panel. A stored play count links rounds: its parity decides whether an ad is loaded and shown,
 * and its remainder by 3 picks which result panel appears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using System;

public class GameManager : MonoBehaviour
{
    public string rateUrl = "https://play.google.com/store/apps/details?id=com.elverio.darts";
    public string urlAngrychicken = "https://play.google.com/store/apps/details?id=com.elverio.angrychickens";
    /// <summary>
    /// Set by a balloon hit and cleared by Floor when the pen lands, so a landing pen costs a life
    /// only if it hit nothing.
    /// </summary>
    public bool checkPen;
    public int checkLevel;
    private InterstitialAd interstitial;
    public GameObject tapToShoot;
    public GameObject canvasGameOver2;
    public Text textScoreOver;
    public Text textBest;
    public Text textStageOver;
    public Text textScoreOver2;
    public Text textBest2;
    public Text textStageOver2;
    public Text textScore;
    public Text textStage;
    public int stage;
    public int score;
    public int nCount;
    public int indexLevel;

    /// <summary>
    /// Lives left, shared with Floor; each start reloads it from the stored value, which is how it
    /// carries between scenes.
    /// </summary>
    public static int iPencil;
    public GameObject canvasGameOver;

    public GameManagerState GMState;

    public string strLevel;

    void Start()
    {
       
        iPencil = PlayerPrefs.GetInt("IconPencil");
        // A missing key reads as 0, so the hint shows until a positive value is stored.
        if (PlayerPrefs.GetInt("TapShoot") <= 0)
        {
            tapToShoot.SetActive(true);
        }
        GMState = GameManagerState.Opening;
        nCount = PlayerPrefs.GetInt("CountPlayNow");
        // Even counts load an interstitial here so it can be ready at game over, where the same
        // parity test decides whether to show it.
        if (nCount % 2 == 0)
        {
            RequestInterstitial();
        }
        score = PlayerPrefs.GetInt("Score");
        textStage.GetComponent<Text>().text = "STAGE " + PlayerPrefs.GetInt("Stage");
    }

    void Update()
    {
        textScore.GetComponent<Text>().text = "" + score.ToString();

    }

    void UpdateGameManagerState()
    {
        switch (GMState)
        {
            case GameManagerState.Opening:
                break;
            case GameManagerState.Complate:
                SoundController.playSound(soundGame.next);                
                // Up to level 5, levels advance in order; after that the scene is picked at
                // random, and integer Range excludes its upper bound, giving 6 to 22.
                if (checkLevel >= 5)
                {
                    indexLevel = UnityEngine.Random.Range(6, 23);
                    strLevel = "" + indexLevel;
                    PlayerPrefs.SetInt("Score", score);
                    PlayerPrefs.SetInt("CheckLevel", indexLevel);
                    Invoke("LoadLevelNext", 1f);

                }
                else
                {
                    PlayerPrefs.SetInt("CheckLevel", checkLevel + 1);
                    indexLevel = checkLevel + 1;
                    strLevel = "" + indexLevel;
                    PlayerPrefs.SetInt("Score", score);
                    Invoke("LoadLevelNext", 1f);
                }
                break;

            case GameManagerState.GameOver:
                SoundController.playSound(soundGame.endArrow);
                // Below level 6 game over retries the same level, otherwise a random one from 6 to
                // 22; strLevel is what LoadCurrentLevel later loads.
                if(checkLevel >= 6)
                {
                    indexLevel = UnityEngine.Random.Range(6, 23);
                    strLevel = "" + indexLevel;
                    PlayerPrefs.SetInt("CheckLevel", indexLevel);
                    textScore.enabled = false;
                    textStage.enabled = false;

                }
                else
                {
                    PlayerPrefs.SetInt("CheckLevel", checkLevel);
                    indexLevel = checkLevel;
                    strLevel = "" + indexLevel;
                    textScore.enabled = false;
                    textStage.enabled = false;
                }

                IconPencil[] icon = FindObjectsOfType(typeof(IconPencil)) as IconPencil[];
                foreach (IconPencil iIcon in icon)
                {
                    iIcon.gameObject.SetActive(false);
                }
                // With count 4 the ad loaded at start shows after one second and the panel follows
                // when it closes; with count 3 the panel shows after half a second.
                if (nCount % 2 == 0)
                {
                    Invoke("ShowInterstitialAd", 1f);
                }
                else
                {
                    Invoke("ShowElement", 0.5f);
                }
                break;
        }
    }
    public void ShowElement()
    {
        // Counts that are multiples of 3 use the second panel, others the first; the count is then
        // raised and saved, which shifts both choices for the next round.
        if (nCount % 3 != 0)
        {
            textScoreOver.GetComponent<Text>().text = "SCORE: " + score.ToString();
            if (score > PlayerPrefs.GetInt("BestScore"))
            {
                PlayerPrefs.SetInt("BestScore", score);
                OnAddScoreToLeaderboard(GPGSIds.leaderboard_best_score, score);

            }
            textBest.GetComponent<Text>().text = "BEST: " + PlayerPrefs.GetInt("BestScore").ToString();
            textStageOver.GetComponent<Text>().text = "STAGE: " + PlayerPrefs.GetInt("Stage");
            canvasGameOver.SetActive(true);
            nCount++;
            PlayerPrefs.SetInt("CountPlayNow", nCount);
        }
        else
        {
            textScoreOver2.GetComponent<Text>().text = "SCORE: " + score.ToString();
            if (score > PlayerPrefs.GetInt("BestScore"))
            {
                PlayerPrefs.SetInt("BestScore", score);
                OnAddScoreToLeaderboard(GPGSIds.leaderboard_best_score, score);

            }
            textBest2.GetComponent<Text>().text = "BEST: " + PlayerPrefs.GetInt("BestScore").ToString();
            textStageOver2.GetComponent<Text>().text = "STAGE: " + PlayerPrefs.GetInt("Stage");
            canvasGameOver2.SetActive(true);
            nCount++;
            PlayerPrefs.SetInt("CountPlayNow", nCount);
        }       
        // Clearing the stored score makes the next run start from zero, while level changes keep
        // it.
        PlayerPrefs.SetInt("Score", 0);
    }
    public void SetGameManagerState(GameManagerState state)
    {
        GMState = state;
        UpdateGameManagerState();
    }
    public void LevelComplate()
    {
        GMState = GameManagerState.Complate;
        UpdateGameManagerState();
    }

    public void ChangeToOpeningState()
    {
        SetGameManagerState(GameManagerState.Opening);
    }

    public void GameOver()
    {
        GMState = GameManagerState.GameOver;
        UpdateGameManagerState();
    }

    public GameManagerState GetCurrentState()
    {
        return GMState;
    }

    public void LoadLevelNext()
    {
        int n = PlayerPrefs.GetInt("Stage");
        n = n + 1;
        PlayerPrefs.SetInt("Stage", n);
        // Only game over shows the interstitial; release it before the next stage loads.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        SceneManager.LoadScene(strLevel);
    }

    public void LoadCurrentLevel()
    {
        // Restarts at stage 1 with the level chosen in the game over branch, so it relies on
        // GameOver having run first.
        PlayerPrefs.SetInt("Stage", 1);
        SceneManager.LoadScene(strLevel);
    }

    public void RateApp()
    {
        Application.OpenURL(rateUrl);
    }
    public void Home()
    {
        SceneManager.LoadScene("StartGame");
    }
    public void OpenApp()
    {
        Application.OpenURL(urlAngrychicken);
    }
    private void RequestInterstitial()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd(request);
		interstitial.OnAdClosed += HandleOnAdClosed;
	}
    //xu ly show quang cao intertisial
    public void ShowInterstitialAd()
    {
        // If the ad has not finished loading, the panel is shown at once, so game over never waits
        // on it.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            Invoke("ShowElement", 0f);
        }
    }
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // The ad is used once; it is released here and the panel shows shortly after the player
        // closes it.
        interstitial.Destroy();
        Invoke("ShowElement", 0.1f);
    }
    public void OnLeaderboardShow()
    {
        if(Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_best_score);
        }
        else
        {
            // After a successful sign-in the stored best score is reported before the board opens,
            // so a score earned while signed out still reaches it; a failed sign-in does nothing.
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
        // The result is ignored and a failed report is not retried.
        Social.ReportScore(inscore, leaderboardID, (bool success) =>
        {
			
        });
    }
}
