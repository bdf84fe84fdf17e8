using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HTML5Tests
{
    [Fact]
    public void WagerTakesTheBetAndAddsExpAtTheMachinesMultiplier()
    {
        MachineScreen screen = Scene.Fresh();
        User user = UserManager.Instance.User;
        // With an exp multiplier of 2 for this machine, the 50 wagered is expected to give 50 × 2
        // = 100 exp, while credits drop from 10000 to 9950.
        user.SetResource(MachineScreen.MachineName + "_ExpMultiplier", 2);

        Assert.Contains("credits 9950, win 0, exp 100", Scene.Play(screen, "wagerMade,50"));
        Assert.Equal(50, user.BetAmount);
        Assert.Equal(5, user.GetResource("PiggyBank").Count);
        // After the wager, the user is saved to PlayerPrefs, and the saved string already holds
        // the new credits.
        Assert.Contains("\"Credits\":9950.0", PlayerPrefs.GetString("User"));

        // A wager line with no amount leaves both credits and exp as they were.
        screen.Send("wagerMade,");
        Assert.Equal(9950, user.Credits);
        Assert.Equal(100, user.Exp);
    }

    [Fact]
    public void WinThatReachesTheNextLevelGrantsItsCreditsOnce()
    {
        MachineScreen screen = Scene.Fresh();
        User user = UserManager.Instance.User;
        user.Exp = 1000;

        // Starting from 1000 exp, the 500 win takes the user to level 2, so credits come to 10000
        // + 500 + the level's 200 = 10700, and the page, the analytics and the dialogs all show
        // that figure.
        string shown = Scene.Play(screen, "creditsWon,500");
        Assert.Equal(2, user.Level.LevelNum);
        Assert.Equal(10700, user.Credits);
        Assert.Contains("GameClient.target.update(10700);", shown);
        Assert.Contains("analytics: levelUp level=2", shown);
        Assert.Contains("analytics: milestone name=level_2", shown);
        Assert.Contains("credits 10700", shown);
        Assert.Contains("dialog LevelUp: Level 2: 200 credits", shown);
        Assert.Contains("dialog EmailRequest", shown);

        // A second level-up, to level 3, shows its dialog, but the email request is not shown
        // again.
        user.Exp = 3000;
        shown = Scene.Play(screen, "creditsWon,0");
        Assert.Contains("dialog LevelUp: Level 3", shown);
        Assert.DoesNotContain("EmailRequest", shown);
    }

    [Fact]
    public void ChallengeCompletesByItsKindAndShowsOnce()
    {
        MachineScreen screen = Scene.Fresh();
        // A Bet challenge counts only wagers: the 500 win adds nothing, the second wager of 100
        // brings the total to 200 and passes 150, and the third wager shows no second completion.
        ChallengeManager.Instance.ActiveChallenge = new Challenge { Type = "Bet", Target = 150 };
        Assert.DoesNotContain("completion", Scene.Play(screen, "creditsWon,500"));
        Assert.DoesNotContain("completion", Scene.Play(screen, "wagerMade,100"));
        Assert.Contains("dialog Challenge: completion: Bet 200 of 150", Scene.Play(screen, "wagerMade,100"));
        Assert.DoesNotContain("completion", Scene.Play(screen, "wagerMade,100"));

        // A Win challenge counts only wins: the 1000 wager adds nothing, and 600 + 400 reaches the
        // target of 1000 exactly.
        ChallengeManager.Instance.ActiveChallenge = new Challenge { Type = "Win", Target = 1000 };
        Assert.DoesNotContain("completion", Scene.Play(screen, "wagerMade,1000"));
        Assert.DoesNotContain("completion", Scene.Play(screen, "creditsWon,600"));
        Assert.Contains("dialog Challenge: completion: Win 1000 of 1000", Scene.Play(screen, "creditsWon,400"));
        Assert.DoesNotContain("completion", Scene.Play(screen, "creditsWon,400"));
    }

    [Fact]
    public void HeartbeatSendsTheTotalsOfEachMinute()
    {
        MachineScreen screen = Scene.Fresh();
        // 600 frames of 0.1 seconds each move Time on by one minute.
        string Minute() => Scene.Output(() => { for (int frame = 0; frame < 600; frame++) Host.RunFrame(); });
        // At the end of the minute, the perf line's value goes out as an fps event, and the next
        // line played sends a heartbeat.
        screen.Send("perf,30-45");
        Assert.Contains("analytics: fps fps=30-45", Minute());
        Assert.Contains("analytics: heartbeat", Scene.Play(screen, "creditsWon,1"));

        // Within the new minute no heartbeat is sent, and the totals keep growing; the wager of 50
        // played after the next minute is counted in, so outflow is 100 + 50 = 150 and inflow is
        // 500.
        Assert.DoesNotContain("heartbeat", Scene.Play(screen, "wagerMade,100"));
        Assert.DoesNotContain("heartbeat", Scene.Play(screen, "creditsWon,500"));
        Minute();
        string shown = Scene.Play(screen, "wagerMade,50");
        Assert.Contains("analytics: heartbeat Outflow_Example=150, Inflow_Example=500", shown);
    }

    [Fact]
    public void HudStartsForTheUserAndItsButtonsReachUILogic()
    {
        MachineScreen screen = Scene.Fresh();
        // A new user starts with 10000 credits and no win or exp, and the HUD lists these buttons
        // in this order.
        Assert.Contains("credits 10000, win 0, exp 0, buttons: Menu Spin Sale Challenge Lobby", screen.Show());
        Assert.Contains("dialog Menu: Menu", Scene.Play(screen, "press Menu"));
        Assert.Contains("dialog Purchase: Buy credits from SaleHUDButton", Scene.Play(screen, "press Sale"));
        Assert.Contains("dialog Purchase: Buy credits from BottomUI", Scene.Play(screen, "buy"));
        Assert.Contains("dialog Challenge: progress: Win 0 of 1000", Scene.Play(screen, "press Challenge"));
        Scene.Play(screen, "press Lobby");
        Assert.Equal("Lobby", SceneManager.LoadedScene);
        // With no hits, the spin only takes its cost, leaving 9900.
        screen.Feature.HitRate = 0;
        Assert.Contains("credits 9900", Scene.Play(screen, "press Spin"));

        // A load progress of 0.5 shows as 50% in the Loading dialog, and loadComplete removes that
        // dialog from the UI's children.
        Assert.Contains("dialog Loading: Loading 50%", Scene.Play(screen, "loadProgress,0.5"));
        screen.Send("loadComplete");
        Assert.DoesNotContain(Enumerable.Range(0, screen.UI.transform.childCount), i => screen.UI.transform.GetChild(i).gameObject.name == "Loading");

        // Running out of balance is logged with the user's level and machine, and the OutOfCredits
        // dialog is shown.
        string shown = Scene.Play(screen, "insufficientBalance");
        Assert.Contains("analytics: outOfCredits level=1, machine=Example, isFeatured=False", shown);
        Assert.Contains("dialog OutOfCredits", shown);
        // The rate-app dialog follows a win of 1000 only the first time.
        Assert.Contains("dialog RateApp", Scene.Play(screen, "creditsWon,1000"));
        Assert.DoesNotContain("RateApp", Scene.Play(screen, "creditsWon,1000"));

        // Once the screen's promotion expires, rebuilding the sale button leaves Sale off the HUD.
        PromotionEvent.Expire(screen.Promotion.Key);
        screen.HUD.InitSaleButton();
        Assert.DoesNotContain("Sale", screen.Show());

        // A user with the Experiment_PiggyBank resource set to 1 gets MenuSM in place of Menu, and
        // that button opens the same menu dialog.
        UserManager.Instance.User = new User { Credits = 10000 };
        UserManager.Instance.User.SetResource("Experiment_PiggyBank", 1);
        screen = new MachineScreen();
        Assert.Contains("buttons: MenuSM Spin Sale Challenge Lobby", screen.Show());
        Assert.Contains("dialog Menu: Menu", Scene.Play(screen, "press MenuSM"));
    }
}
