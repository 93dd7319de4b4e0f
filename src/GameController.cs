/*
 * Runs the session flow around the hero. It keeps one reachable instance, pools floating score
 * messages, runs an optional countdown, and owns the paused flag that the hero's input and
 * difficulty ramp check first. Die raises the revive price, fills the death menu, and saves score
 * and cenouras. From there play resumes in one of three ways: ReloadLevel then RestartGame, a
 * finished rewarded video that revives at the last platform, or paying cenouras in
 * RestartGameAfterPay. RestartGame resets walls, camera, platforms and hero in a fixed order, and
 * fadeout clears the pause half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SIS;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Shared handle for other scripts, set in Awake, so it is null for anything that reads it
    /// before this Awake has run.
    /// </summary>
    public static GameController instance;
    /// <summary>
    /// When true, the first instance survives scene loads and later copies destroy themselves; when
    /// false, each new instance overwrites the handle.
    /// </summary>
    public bool isPersistant = true;
    /// <summary>
    /// Set by Die, PauseGame, ReloadLevel and PauseThaGame; cleared by UnpauseGame, UnpauseThaGame
    /// and fadeout.
    /// </summary>
    public bool paused;
    public bool isDead;
    public GameObject ui;
    public Animator uiAnimatorTransitioner;

    /// <summary>
    /// RegenWalls indexes leftWalls with the same counter, so leftWalls needs at least as many
    /// entries as this list.
    /// </summary>
    public List<Transform> rightWalls;
    public List<Transform> leftWalls;
    public Text scoreLabel;
    public Text timeAttackLAbel;
    public GameObject prefabMessage;
    public Transform floatingMessageArea;
    /// <summary>
    /// Start replaces this list with a pool of ten instantiated labels, so inspector entries are
    /// discarded.
    /// </summary>
    public List<Text> messageBox;
    /// <summary>
    /// PauseGame indexes this by SaveControl.instance.numHighScores, so it needs at least that many
    /// labels.
    /// </summary>
    public List<Text> highScoreBox;

    public Image cenouraFiller;

    
    
    /// <summary>
    /// Deaths since the last RestartGame; it feeds the squared revive price and locks the pay
    /// button from the fifth death on.
    /// </summary>
    public int numDeaths;
    /// <summary>
    /// Cenouras needed to revive. RestartGame sets it to 1 and each Die adds numDeaths squared:
    /// three deaths go 1 → 2 → 6 → 15.
    /// </summary>
    public int custoDeRes;
    public float wallHeight = 7.9f;
    /// <summary>
    /// The hero copies this into Time.timeScale, and TimeAttack divides by it to turn scaled time
    /// back into shown seconds.
    /// </summary>
    public float globalTimeScale = 1f;

    public GameObject dressingRoomPrefab;

    public Text deathMenuScoreText;
    public Text txtCenouras;
    public Text txtPayCenouras;

    public CanvasGroup whatchAd;
    public CanvasGroup iapWindow;
    public Button btnPayCarrots;

    [HideInInspector]
    public Animator uiAnimator;


    /// <summary>
    /// Set when the first countdown starts, and nothing in this class clears it, so later
    /// StartTimeAttack calls start nothing.
    /// </summary>
    bool hasStarted;
    /// <summary>
    /// Set when a rewarded video is shown. While set it blocks another video, and on the next Die
    /// it dims the watch-ad panel.
    /// </summary>
    bool hasShowedAd;

    /// <summary>
    /// Counts every death with no reset, unlike numDeaths.
    /// </summary>
    int adsDeath = 0;

	void Awake () {

		// A persistent copy keeps the first instance alive across loads; a duplicate destroys its
		// own object.
		if (isPersistant)
		{
			if (!instance)
			{
				instance = this;
			}
			else
			{
				// Destroying is deferred to the end of the frame, so the rest of Awake still runs
				// on the duplicate.
				DestroyObject(gameObject);
			}

			DontDestroyOnLoad(gameObject);
		}
		else
		{
			instance = this;
		}
        

        this.transform.parent = null;

        paused = false;

        Application.targetFrameRate = 100;



        // Ads initialize only where the Advertisement API reports support; the false argument
        // leaves test mode off.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);       
        }

        



    }//enda  AWAKE
	
    void Start()
    {

        // Cached here, so the menu methods that use uiAnimator must not run before Start.
        uiAnimator = ui.GetComponent<Animator>();

        CamReseter.instance.SetCamBgColor();

        //Generate Message Pool
        messageBox = new List<Text>();
        // Builds ten message labels under floatingMessageArea. Each is reset to the area's centre
        // at scale 1 because SetParent keeps world position and scale by default.
        for (int i = 0; i < 10; i++)
        {



            GameObject temp = Instantiate(prefabMessage);
            temp.transform.SetParent(floatingMessageArea);

            temp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            temp.GetComponent<RectTransform>().localScale   = new Vector3(1, 1, 1);

            messageBox.Add(temp.GetComponent<Text>());
        }


    }//enda start


    /// <summary>
    /// hasStarted keeps repeated landings from stacking countdown coroutines.
    /// </summary>
    public void StartTimeAttack(int dur)//Inicia timeAttack apenas no momento em que heroi toca a primeira plataforma
    {
        if (!hasStarted)
        {
            StartCoroutine(TimeAttack(dur));
        }
    }//EMDA StartTimeAttack

    
    /// <summary>
    /// Counts scaled time up to dur × globalTimeScale and shows the remaining whole seconds. For
    /// example, dur 30 at scale 1.5 runs 45 scaled seconds; after 15 of them the label reads 30 −
    /// round(10) = 20.
    /// </summary>
    IEnumerator TimeAttack(int dur)
    {
        float currentTime = 0;
        float realDur = dur * globalTimeScale;
        hasStarted = true;

        while (currentTime < realDur)
        {


            currentTime += Time.deltaTime;
            timeAttackLAbel.text = (dur-Mathf.Round(currentTime/globalTimeScale)).ToString();
            yield return new WaitForEndOfFrame();
        }
        // When time runs out, the pause menu with high scores opens rather than the death menu.
        PauseGame();//Stop the timer and GameOver

    }//enda TimeAttack

    

    /// <summary>
    /// Takes the first pooled label whose animator is in the "Inactive" state, sets its text and
    /// fires "top" or "down". If all ten labels are busy, the message is dropped.
    /// </summary>
    public void ShowMessage(string msg, int numAnim, int fontSize)
    {

        foreach (Text temp in messageBox)
        {
            Animator ac = temp.GetComponent<Animator>();
            if (ac.GetCurrentAnimatorStateInfo(0).IsName("Inactive"))
            {
                temp.text = msg;
                // The integer Range excludes its upper bound, so this yields 1 or 2 with equal
                // odds.
                switch (UnityEngine.Random.Range(1, 3))
                {
                    case 1:
                        ac.SetTrigger("top");
                        break;
                    case 2:
                        ac.SetTrigger("down");
                        break;
                }//emda switch	

                // Stops after one free label so each message takes a single slot.
                break;
            }

        }//enda foreach

    }//enda ShowMessage

    /// <summary>
    /// Stacks each wall pair at index × wallHeight, with the left wall one unit lower; with 7.9,
    /// pair 2 sits at 15.8 and 14.8.
    /// </summary>
    public void RegenWalls()
    {
        for (int i = 0; i < rightWalls.Count; i++)
        {
            rightWalls[i].localPosition = new Vector3(0, (i * wallHeight), 0);
            leftWalls[i].localPosition = new Vector3(0, (i * wallHeight) - 1, 0);
        }//enda for i
    }//enda regenwalls

    void Update()
    {
        // Each G press adds a tenth to cenouraFiller and wraps to empty once it reaches full.
        if (Input.GetKeyDown(KeyCode.G))
        {
            cenouraFiller.fillAmount += .1f;
            if(cenouraFiller.fillAmount >= 1)
            {
                cenouraFiller.fillAmount = 0;
            }
        }
    }//enda update

    /// <summary>
    /// Plays the transition, closes the pause menu and pauses; RestartGame runs 0.6 scaled seconds
    /// later.
    /// </summary>
    public void ReloadLevel()//Restart the game with a transition effect
    {
        uiAnimatorTransitioner.Play("TransitionerOn");
        uiAnimator.SetTrigger("CloseMenuPause");
        paused = true;
        Invoke("RestartGame", 0.6f);


    }



    public void Die()
    {
        numDeaths++;
        adsDeath++;



        paused = true;

        // From the fifth death on, the pay button is dimmed and locked through its CanvasGroup;
        // RestartGame restores it.
        if (numDeaths >= 5)
        {
            btnPayCarrots.GetComponent<CanvasGroup>().alpha = .3f;
            btnPayCarrots.GetComponent<CanvasGroup>().interactable = false;
        }

        //Destruyr carrots extras
        Destroy(GameObject.Find("CenourasBonus"));




        // The banner call fires on deaths 7, 14, 21 and so on.
        if (adsDeath % 7 == 0)
        {
            AndroidAdMobBannerInterstitial.ShowBanner();
        }



        custoDeRes = custoDeRes + (numDeaths * numDeaths);





        // After a used video the watch-ad panel is dimmed and locked and the flag cleared; fadeout
        // re-enables the panel on restart.
        if (hasShowedAd)
        {
            whatchAd.interactable = false;
            whatchAd.alpha = .25f;
            hasShowedAd = false;

        }


        txtPayCenouras.text = custoDeRes.ToString();

        uiAnimator.Play("DeathMenuOpen");
        // "N0" adds thousands separators, so a score of 12345 shows as 12,345 under an English
        // culture.
        deathMenuScoreText.text = HeroController.instance.score.ToString("N0");


        // Cenouras are written both to PlayerPrefs and, at the end, to the SIS "coins" funds.
        PlayerPrefs.SetInt("Cenouras", HeroController.instance.cenouras);


        // The score is truncated to int for the high-score list, which is then written back to
        // PlayerPrefs.
        SaveControl.instance.SetHighScore((int)HeroController.instance.score);
        SaveControl.instance.SaveListToPlayerPrefs();


        SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById("YOUR_SCORE_LEADERBOARD_ID", (int)HeroController.instance.score);

        SIS.DBManager.SetFunds("coins", HeroController.instance.cenouras);

    }//enda die

    public void PauseGame()
    {
        paused = true;
        // Fills each row as "rank. score" from SaveControl's list before the menu opens.
        for (int i = 0; i < SaveControl.instance.numHighScores; i++)
        {
            highScoreBox[i].text = (i + 1) + ". " + SaveControl.instance.listScores[i];
        }


        uiAnimator.Play("MenuOpen");

    }

    public void UnpauseGame()//Fecha o menu de pause
    {
        paused = false;

        // The current platform's timer restarts with a fresh 1.5 s rather than continuing where it
        // was.
        if (HeroController.instance.currentPlataforma != null)
        {
            HeroController.instance.currentPlataforma.StopThaTimer();
            HeroController.instance.currentPlataforma.StartTimer(1.5f);
        }

        uiAnimator.SetTrigger("CloseMenuPause");
    }

    public void PauseThaGame()//Utilizada pelo Animator do StartTimer
    {
        paused = true;

    }

    public void UnpauseThaGame()
    {
        paused = false;

    }

    
    public void RestartGame()
    {
        // The camera target is cleared before the camera moves and set again only after the hero
        // is placed.
        CamReseter.instance.SetCamBgColor();

        // Back to 1, so the first death of the new run makes the price 2.
        custoDeRes = 1;
        numDeaths = 0;
        btnPayCarrots.interactable = true;
        btnPayCarrots.GetComponent<CanvasGroup>().alpha = 1;
        btnPayCarrots.GetComponent<CanvasGroup>().interactable = true;




        RegenWalls();

        HeroController.instance.score = 0;
        scoreLabel.text = "0";
        CamReseter.instance.target = null;
        CamReseter.instance.transform.position = new Vector3(0, -1.5f, -10);
        PlataformController.instance.RegenPlataformas();
        HeroController.instance.ActivateRB();
        // Overrides the position that ActivateRB has just set.
        HeroController.instance.transform.position = new Vector2(-1.25f, -2.4f);
        CamReseter.instance.target = HeroController.instance.transform;

        

        // Closes whichever menu is open: the death menu by playing its close state, the pause menu
        // through its trigger.
        if (uiAnimator.GetCurrentAnimatorStateInfo(0).IsName("DeathMenuOpen"))
        {
            uiAnimator.Play("DeathMenuClose");
        }

        if (uiAnimator.GetCurrentAnimatorStateInfo(0).IsName("MenuOpen"))
        {
            uiAnimator.SetTrigger("CloseMenuPause");
        }

        // The game stays paused for 0.5 scaled seconds until fadeout runs.
        Invoke("fadeout", 0.5f);

    }



    void fadeout()
    {
        paused = false;

        whatchAd.interactable = true;
        whatchAd.alpha = 1;

        

    }







    public void QuitApp()
    {
        Application.Quit();
    }//emda quit app



    public void OpenDressingRoom()
    {

        dressingRoomPrefab.SetActive(true);

    }//enda open dressingroom

    public void UpdateCenouras(int num)
    {

        txtCenouras.text = num.ToString();

    }//enda updatecenouras

    /// <summary>
    /// Shows at most one rewarded video per run, and only when the zone is ready. Finished closes
    /// the death menu and revives at the last platform one second later; Skipped or Failed clears
    /// the flag so the player can try again.
    /// </summary>
    public void PlayRewardedVideo()
    {

        if (!hasShowedAd)
        {
            if (Advertisement.IsReady("rewardedVideoZone"))
            {
                hasShowedAd = true;
                var options = new ShowOptions
                {
                    pause = true,
                    resultCallback = result =>
                    {
                        switch (result)
                        {
                            case ShowResult.Finished:

                                //restart game on last platform
                                uiAnimator.Play("DeathMenuClose");
                                Invoke("RestartGameFromPlataform", 1);
                                break;
                            case ShowResult.Skipped:
                                hasShowedAd = false;
                                break;
                            case ShowResult.Failed:
                                hasShowedAd = false;
                                break;
                        }//emda switch


                    }//enda loose lambda


                };
                Advertisement.Show("rewardedVideoZone", options);
            }
        }
    }//enda playrewardvideo

    /// <summary>
    /// Revives at once and closes the death menu, with no delay, marking the video as used.
    /// </summary>
    void OnFinished()
    {
        hasShowedAd = true;
        RestartGameFromPlataform();

        uiAnimator.Play("DeathMenuClose");

    }//enda onfinished


    /// <summary>
    /// Places the hero at lastPlat and freezes play through ActivateRBAfterAd until the player
    /// taps.
    /// </summary>
    public void RestartGameFromPlataform()
    {

        HeroController.instance.transform.position = HeroController.instance.lastPlat;

        HeroController.instance.ActivateRBAfterAd();



    }//enda restartgamefromplatafor

    /// <summary>
    /// If cenouras cover the price they are deducted and saved, so 10 at a price of 6 leaves 4.
    /// Otherwise only the label is refreshed and ToggleWindow(1) is called.
    /// </summary>
    public void RestartGameAfterPay()
    {
        if (HeroController.instance.cenouras >= custoDeRes)
        {
            HeroController.instance.cenouras = HeroController.instance.cenouras - custoDeRes;
            SIS.DBManager.SetFunds("coins", HeroController.instance.cenouras);

            txtCenouras.text = HeroController.instance.cenouras.ToString();


            UIController.instance.isFromAd = true;
            uiAnimator.Play("DeathMenuClose");
        }
        else
        {
            //abre iap store e fecha o windwo atual
            txtCenouras.text = HeroController.instance.cenouras.ToString();
            UIController.instance.ToggleWindow(1);

        }

        

    }//enda restartgameafterpay


    /// <summary>
    /// An alpha of exactly 0 counts as closed; any other alpha closes the window.
    /// </summary>
    public void OpenShopWindow()//Open window to buy carrots
    {
        //set iapWindow's opacity to 1
        if(iapWindow.alpha == 0)
        {
            iapWindow.alpha = 1;
            iapWindow.blocksRaycasts = true;
            iapWindow.interactable = true;
        }else
        {
            //Close iapWindow
            CloseShopWindow();
        }
    }//enda openshopwindow


    public void CloseShopWindow()
    {
        iapWindow.alpha = 0;
        iapWindow.blocksRaycasts = false;
        iapWindow.interactable = false;
    }//emda closeshopwindow

    
}//enda classe GC
