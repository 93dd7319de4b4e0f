/*
 * Each test builds a fresh scene through Jogo.Load and drives it with taps, landings, timed runs
 * and direct calls on the game and hero controllers. It then checks positions, scores, label
 * texts, saved prefs and animator states. Jogo's constructor resets the engine world before every
 * test, so no state carries over between tests. Load runs a first 0.1 s, so the scene has already
 * stepped once before any assertion. Many tests reach a death through Fall, which jumps right onto
 * platform 0 and then falls off to the left.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One test for each of the game's jobs, played through the scene as the example plays it.
public class JobTests : Jogo
{
    [Fact]
    public void StartSetsUpTheGameAndTheLogoIntroHandsOverToTheCanvas()
    {
        // Funds and skin are stored before Load so the scene reads them at start: the carrot label
        // then shows the 7 coins, and the animator is skin 3's.
        SIS.DBManager.SetFunds("coins", 7);
        PlayerPrefs.SetInt("skinActual", 3);
        Load();
        Assert.Same(game, GameController.instance);
        Assert.Same(hero, HeroController.instance);
        Assert.Same(scene.skins, ReSkinHero.instance);
        // Thirty platforms are expected, the first at x 2.85, and ten message texts for
        // ShowMessage to draw from.
        Assert.Equal(30, scene.plataformas.plataformas.Count);
        Assert.Equal(2.85f, Plataforma(0).transform.position.x);
        Assert.Equal(10, game.messageBox.Count);
        Assert.Equal("7", game.txtCenouras.text);
        Assert.Same(scene.skins.heroAcList[3], hero.heroAc.runtimeAnimatorController);
        Assert.True(Advertisement.IsReady("rewardedVideoZone"));
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);

        // Counting the 0.1 s from Load, the logo canvas stays hidden through 5.85 s and is shown
        // by 5.95 s. By 6.05 s the logo reads false through UnityEngine.Object's bool conversion,
        // which is false once an object is destroyed.
        scene.Run(5.75f);
        Assert.False(scene.logo.myCanvas.activeSelf);
        scene.Run(.1f);
        Assert.True(scene.logo.myCanvas.activeSelf);
        Assert.True(scene.logo);
        scene.Run(.1f);
        Assert.False(scene.logo);
    }

    [Fact]
    public void LowerTapsJumpForTheirWallWhileTopThirdAndPauseAreIgnored()
    {
        Load();
        AudioSource jump = SoundController.instance.GetComponent<AudioSource>();
        // The tap at "T" and the right tap made while paused must both leave the hero on the left
        // wall at x -1.35, with the jump sound's pitch still 1.
        Tap("T");
        game.paused = true;
        R();
        game.paused = false;
        Assert.Equal(1, jump.pitch);
        Assert.Equal(-1.35f, hero.transform.position.x);

        // A left tap while already at the left wall does not move the hero but lowers the pitch
        // below 1. A right tap then carries the hero to the right wall at x 1.35, landing at y
        // 0.2.
        L();
        Assert.True(jump.pitch < 1);
        Assert.Equal(-1.35f, hero.transform.position.x);
        R();
        Assert.Equal(1.35f, hero.transform.position.x);
        Assert.Equal(.2f, hero.transform.position.y, 3);
    }

    [Fact]
    public void LandingsScoreByStreakLevelAndMultiplier()
    {
        Load();
        // Platforms 0 to 20 are landed in order, each with multiplier 1 except 19 on the last.
        // Five landings give 5 points, but ten give 15, so the points per landing grow with the
        // streak. The tenth landing also shows "multiplier x2" 0.3 s later.
        for (int z = 0; z < 21; z++)
        {
            hero.scoreMultiplier = z == 20 ? 19 : 1;
            scene.Land(Plataforma(z));
            if (z == 4) Assert.Equal(5, hero.score);
            if (z == 9)
            {
                Assert.Equal(15, hero.score);
                scene.Run(.3f);
                Assert.Equal("multiplier x2", game.messageBox[0].text);
            }
            // Level 2, streak 15: round(3) + 1.
            if (z == 14) Assert.Equal("+4", game.messageBox[0].text);
        }
        // Multiplier 19, level 3, streak 21: round(63) + 1.
        Assert.Equal(56 + 64, hero.score);
        // The bonus carrot over platform 3, and the 20th landing's.
        Assert.Equal("2", game.txtCenouras.text);

        // Landing on platform 20 a second time breaks the streak. The following landing on 21,
        // back at multiplier 1, starts over and scores only 1.
        scene.Land(Plataforma(20));
        Assert.Equal("Lost Streak!!", game.messageBox[0].text);
        hero.scoreMultiplier = 1;
        scene.Land(Plataforma(21));
        Assert.Equal("+1", game.messageBox[0].text);

        // One frame later the camera sits 0.9 above the hero, and the trail sits 0.1 below the
        // hero at the same x.
        scene.Run(.1f);
        Vector3 p = hero.transform.position;
        Assert.Equal(p.y + .9f, CamReseter.instance.transform.position.y, 3);
        Assert.Equal(p.x, scene.trail.transform.position.x);
        Assert.Equal(p.y - .1f, scene.trail.transform.position.y, 3);
    }

    [Fact]
    public void PlatformTimerLowersTheMultiplierThenExplodesTheHero()
    {
        Load();
        // The right jump lands on platform 0, whose timer is kept for the later checks.
        R();
        Plataforma timer = hero.currentPlataforma;
        scene.Run(1);
        // Landing on it again starts its timer afresh.
        scene.Land(Plataforma(0));
        scene.Run(.5f);
        // Half a second into the restarted timer, the multiplier has dropped to 14 and the timer
        // image is about 0.26 full.
        Assert.Equal(14, hero.scoreMultiplier);
        Assert.Equal(.26f, timer.timerImg.fillAmount, 2);

        // At 2.1 s into the timer the hero is in HeroDie, but numDeaths only rises after a further
        // 0.6 s.
        scene.Run(1.6f);
        Assert.True(InState(hero.heroAc, "HeroDie"));
        Assert.Equal(0, game.numDeaths);
        scene.Run(.6f);
        Assert.Equal(1, game.numDeaths);
    }

    [Fact]
    public void PlatformDurationDropsEvery3SecondsOnlyAboveY2()
    {
        Load();
        // For the first 3 s the hero stands low, so platformDuration stays 2. Once the hero is
        // placed at y 3, the next 3 s take 0.1 off it.
        scene.Run(3);
        Assert.Equal(2, hero.plataformDuration);
        hero.transform.position = new Vector3(-1.35f, 3, 0);
        scene.Run(3);
        Assert.Equal(1.9f, hero.plataformDuration, 3);
    }

    [Fact]
    public void FallingPast35EndsTheRunOnce()
    {
        Load();
        // Half a second after Fall, numDeaths is still 1, so the fall is counted once, and the
        // game is left paused.
        Fall();
        scene.Run(.5f);
        Assert.Equal(1, game.numDeaths);
        Assert.True(game.paused);
    }

    [Fact]
    public void DeathOpensTheMenuAndSavesCarrotsScoresAndRemovesBonusCarrots()
    {
        Load();
        // With 4 carrots, the death saves them both to PlayerPrefs "Cenouras" and to the coin
        // funds. It shows the first revive price of 2 and the score of 1 from the landing on
        // platform 0, removes the bonus carrot, and records highScore0 as 1.
        hero.cenouras = 4;
        Fall();
        Assert.True(InState(game.uiAnimator, "DeathMenuOpen"));
        Assert.Equal("2", game.txtPayCenouras.text);
        Assert.Equal("1", game.deathMenuScoreText.text);
        Assert.Null(GameObject.Find("CenourasBonus"));
        Assert.Equal(4, PlayerPrefs.GetInt("Cenouras"));
        Assert.Equal(4, SIS.DBManager.GetFunds("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("highScore0"));
    }

    [Fact]
    public void ReviveWithCarrotsPaysOrOpensTheShop()
    {
        Load();
        Fall();
        // With no carrots the pay attempt opens the shop window. With 5 carrots the price of 2 is
        // taken, leaving 3 in the funds and on the label.
        game.RestartGameAfterPay();
        Assert.Equal(1, game.iapWindow.alpha);

        hero.cenouras = 5;
        game.RestartGameAfterPay();
        Assert.Equal(3, SIS.DBManager.GetFunds("coins"));
        Assert.Equal("3", game.txtCenouras.text);
        // 1.1 s after paying, the hero is back on the right wall at y 0.2, tap-to-continue is
        // shown, and time scale is 0 until the tap.
        scene.Run(1.1f);
        Assert.Equal(1.35f, hero.transform.position.x);
        Assert.Equal(.2f, hero.transform.position.y, 3);
        Assert.True(hero.tapToContinue.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RewardedVideoRevivesWhenWatchedAndGreysTheButtonAtTheNextDeath()
    {
        Load();
        Fall();
        // A call while ads are uninitialized and a skipped video both leave the hero dead, so
        // tap-to-continue is still hidden 1.1 s later.
        Advertisement.initialized = false;
        game.PlayRewardedVideo();
        Advertisement.initialized = true;
        Advertisement.result = ShowResult.Skipped;
        game.PlayRewardedVideo();
        scene.Run(1.1f);
        Assert.False(hero.tapToContinue.activeSelf);

        // A finished video revives the hero between 0.9 and 1.1 s later, at the same wall as the
        // paid revive.
        Advertisement.result = ShowResult.Finished;
        game.PlayRewardedVideo();
        scene.Run(.9f);
        Assert.False(hero.tapToContinue.activeSelf);
        scene.Run(.2f);
        Assert.True(hero.tapToContinue.activeSelf);
        Assert.Equal(1.35f, hero.transform.position.x);

        // After the hero continues, the next death greys the watch-ad button to alpha 0.25 and
        // makes it non-interactable.
        hero.TapToContinue();
        game.Die();
        Assert.False(game.whatchAd.interactable);
        Assert.Equal(.25f, game.whatchAd.alpha);
    }

    [Fact]
    public void TapToContinueRunsTimeAgainOnThePlatform()
    {
        Load();
        Fall();
        // Two carrots pay exactly the first price of 2.
        hero.cenouras = 2;
        game.RestartGameAfterPay();
        scene.Run(1.1f);
        // The tap restores time scale 1 and unpauses the game, leaving the hero grounded with
        // platform 0 as its current platform.
        hero.TapToContinue();
        Assert.False(hero.tapToContinue.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(game.paused);
        Assert.True(hero.isGrounded);
        Assert.Same(Plataforma(0).GetComponent<Plataforma>(), hero.currentPlataforma);
    }

    [Fact]
    public void PauseListsHighScoresAndUnpauseRestartsThePlatformTimer()
    {
        // Two saved scores fill the first rows, as in "1. 40". Rows beyond the saved scores show
        // 0, as in "5. 0".
        PlayerPrefs.SetInt("highScore0", 40);
        PlayerPrefs.SetInt("highScore1", 25);
        Load();
        R();
        game.PauseGame();
        Assert.True(InState(game.uiAnimator, "MenuOpen"));
        Assert.Equal("1. 40", game.highScoreBox[0].text);
        Assert.Equal("5. 0", game.highScoreBox[4].text);
        // While the game is paused, the timer of platform 0 does not kill the hero even after 2.5
        // s.
        scene.Run(2.5f);
        Assert.False(InState(hero.heroAc, "HeroDie"));

        game.UnpauseGame();
        scene.Run(1);
        // Another pause partway through restarts it again, at 1.5 s.
        game.PauseGame();
        game.UnpauseGame();
        // Each unpause restarts the timer from zero, so after the last one the hero is alive at
        // 1.4 s and dead by 1.6 s.
        scene.Run(1.4f);
        Assert.False(InState(hero.heroAc, "HeroDie"));
        scene.Run(.2f);
        Assert.True(InState(hero.heroAc, "HeroDie"));
    }

    [Fact]
    public void ReloadLevelResetsTheRunAfterItsTransition()
    {
        Load();
        Fall();
        // ReloadLevel resets the run only between 0.5 and 0.7 s after the call. Deaths return to
        // 0, the revive price to 1, and the wall, platform 0, hero and camera to their starting
        // positions. The game stays paused for up to another 0.5 s.
        game.ReloadLevel();
        scene.Run(.5f);
        Assert.Equal(1, game.numDeaths);
        scene.Run(.2f);
        Assert.Equal(0, game.numDeaths);
        Assert.Equal(1, game.custoDeRes);
        Assert.Equal(6.9f, game.leftWalls[1].localPosition.y, 3);
        Assert.Equal(2.85f, Plataforma(0).transform.position.x);
        Assert.Equal(-1.35f, hero.transform.position.x);
        Assert.Equal(-2.4f, hero.transform.position.y, 3);
        Assert.Equal(-1.5f, CamReseter.instance.transform.position.y, 3);
        Assert.True(game.paused);
        scene.Run(.5f);
        Assert.False(game.paused);
    }

    [Fact]
    public void TimeAttackCountsDownOnceThenOpensThePauseMenu()
    {
        Load();
        // Calling StartTimeAttack again at 1 s does not restart the count. Another 1.1 s brings
        // the label to 0, 2.1 s after the first call, and opens the pause menu.
        game.StartTimeAttack(2);
        scene.Run(1);
        Assert.Equal("1", game.timeAttackLAbel.text);
        game.StartTimeAttack(2);
        scene.Run(1.1f);
        Assert.Equal("0", game.timeAttackLAbel.text);
        Assert.True(InState(game.uiAnimator, "MenuOpen"));
    }

    [Fact]
    public void BonusCarrotIsCaughtOnceAndTheResetTriggerForgetsThePlatform()
    {
        Load();
        // Landing twice on platform 3 collects its bonus carrot only once, and the carrot object
        // is gone 0.6 s later.
        scene.Land(Plataforma(3));
        scene.Land(Plataforma(3));
        Assert.Equal(1, hero.cenouras);
        Assert.Equal("1", game.txtCenouras.text);
        scene.Run(.6f);
        Assert.Null(GameObject.Find("Cenoura"));

        // Any trigger tagged reseterPlataforma makes the hero drop its current platform.
        GameObject reseter = new GameObject { tag = "reseterPlataforma" };
        hero.gameObject.SendMessage("OnTriggerEnter2D", reseter.AddComponent<BoxCollider2D>());
        Assert.Null(hero.currentPlataforma);
    }

    [Fact]
    public void DressingRoomChangesTheSavedSkinAndSkin23TheTrail()
    {
        Load();
        game.OpenDressingRoom();
        Assert.True(game.dressingRoomPrefab.activeSelf);
        TrailRenderer trail = scene.trail.GetComponent<TrailRenderer>();
        // Skin 5 sets the animator and the saved skinActual but leaves the trail with no material.
        // Skin 23 gives the trail trailMat[1].
        scene.skins.UpdateSkinById(5);
        Assert.Same(scene.skins.heroAcList[5], hero.heroAc.runtimeAnimatorController);
        Assert.Equal(5, PlayerPrefs.GetInt("skinActual"));
        Assert.Null(trail.material);
        scene.skins.UpdateSkinById(23);
        Assert.Same(scene.trail.trailMat[1], trail.material);
    }

    [Fact]
    public void ShopWindowOpensAndCloses()
    {
        Load();
        // OpenShopWindow toggles the window: the first call makes it interactable, and the second
        // hides it at alpha 0. After it is opened again, CloseShopWindow stops it blocking
        // raycasts.
        game.OpenShopWindow();
        Assert.True(game.iapWindow.interactable);
        game.OpenShopWindow();
        Assert.Equal(0, game.iapWindow.alpha);
        game.OpenShopWindow();
        game.CloseShopWindow();
        Assert.False(game.iapWindow.blocksRaycasts);
    }

    [Fact]
    public void LeaderboardShowsTheSubmittedScore()
    {
        Load();
        Fall();
        // Log captures what showLeaderBoard writes to the console, which must include the
        // leaderboard id with the score of 1.
        Assert.Contains("YOUR_SCORE_LEADERBOARD_ID: 1", Log(scene.gpgs.showLeaderBoard));
    }

    [Fact]
    public void QuitAppEndsTheRun()
    {
        Load();
        game.QuitApp();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void GKeyFillsTheCarrotFillerAndWrapsAt1()
    {
        Load();
        // Each G press, read in its own step, adds 0.1 to the carrot filler, giving 0.3 after
        // three. The tenth press wraps the filler back to 0.
        for (int i = 1; i <= 10; i++)
        {
            Engine.PressKey(KeyCode.G);
            scene.Step();
            if (i == 3) Assert.Equal(.3f, game.cenouraFiller.fillAmount, 3);
        }
        Assert.Equal(0, game.cenouraFiller.fillAmount);
    }

    [Fact]
    public void ParallaxPlanesMoveWithTheCamera()
    {
        Load();
        // After a landing raises the camera, the far plane follows 0.8 of the camera's y and the
        // near plane 0.5.
        scene.Land(Plataforma(5));
        scene.Run(.1f);
        float camY = CamReseter.instance.transform.position.y;
        Assert.Equal(camY * .8f, scene.parallax.planoLonge.position.y, 3);
        Assert.Equal(camY * .5f, scene.parallax.planoPerto.position.y, 3);
    }
}
