/*
 * Each test isolates one rule that the job tests rely on, using the same Jogo helpers. The rules
 * are revive pricing and ad cadence, timers of platforms the hero has left, scoring only on
 * landings from above, window toggling, and how ShowMessage picks a free text. Log captures
 * console output, so ad calls can be checked as text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Jogo
{
    [Fact]
    public void DeathsRaiseThePriceDisablePayingFromTheFifthAndShowAnInterstitialEverySeventh()
    {
        Load();
        // These are the prices after deaths one to six. From the fifth death (i = 4) paying is
        // disabled, and the seventh death is the first to log an interstitial.
        int[] price = { 2, 6, 15, 31, 56, 92 };
        CanvasGroup pay = game.btnPayCarrots.GetComponent<CanvasGroup>();
        string log = Log(() =>
        {
            for (int i = 0; i < 6; i++)
            {
                game.Die();
                Assert.Equal(price[i], game.custoDeRes);
                Assert.Equal(i < 4, pay.interactable);
            }
        });
        Assert.DoesNotContain("interstitial", log);
        Assert.Contains("interstitial", Log(game.Die));

        // RestartGame makes the pay button interactable again at full alpha.
        game.RestartGame();
        Assert.True(pay.interactable);
        Assert.Equal(1, pay.alpha);
    }

    [Fact]
    public void TimerOfAPlatformTheHeroLeftStopsWithoutExploding()
    {
        Load();
        R();
        scene.Run(1);
        // Once the hero lands on platform 1, platform 0's timer image is emptied, and that timer
        // never kills the hero.
        scene.Land(Plataforma(1));
        scene.Run(.5f);
        Assert.Equal(0, Plataforma(0).GetComponent<Plataforma>().timerImg.fillAmount);
        scene.Run(1);
        Assert.False(InState(hero.heroAc, "HeroDie"));
    }

    [Fact]
    public void OnlyLandingsFromAboveScore()
    {
        Load();
        // With upward velocity the collision counts as coming from below: it adds no score and
        // does not start the platform's timer.
        hero.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2);
        hero.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = Plataforma(0).GetComponent<Collider2D>() });
        Assert.Equal(0, hero.score);
        Assert.False(hero.currentPlataforma.isCounting);
    }

    [Fact]
    public void ToggleWindowOpensOneWindowAndClosesTheOthers()
    {
        Load();
        UIController ui = UIController.instance;
        // Opening window 1 hides window 0, and toggling window 1 again closes it.
        ui.ToggleWindow(0);
        ui.ToggleWindow(1);
        Assert.Equal(0, ui.windows[0].alpha);
        Assert.True(game.iapWindow.blocksRaycasts);
        ui.ToggleWindow(1);
        Assert.False(game.iapWindow.interactable);
    }

    [Fact]
    public void MessageTakesOneFreeTextAndIsDroppedWhenNoneIsFree()
    {
        Load();
        // A text playing "top" counts as busy, so ShowMessage takes text 1 and leaves text 2
        // empty. Once every text is busy, the message is dropped.
        game.messageBox[0].GetComponent<Animator>().Play("top");
        game.ShowMessage("a", 1, 26);
        Assert.Equal("a", game.messageBox[1].text);
        Assert.Equal("", game.messageBox[2].text);

        foreach (Text t in game.messageBox) t.GetComponent<Animator>().Play("top");
        game.ShowMessage("b", 1, 26);
        Assert.DoesNotContain(game.messageBox, t => t.text == "b");
    }
}
