/*
 * Follows one active challenge. OnBet adds bets to a "Bet" challenge and shows its completion
 * dialog once Progress reaches Target. OnSpinResult adds credit payouts to a "Win" challenge. Both
 * check the Type first, so the other kind of challenge is left untouched.
 */
using Engine;

public class ChallengeManager
{
    public static readonly ChallengeManager Instance = new ChallengeManager();

    public Challenge ActiveChallenge;

    public void OnBet(double betAmount, UILogic ui)
    {
        if (ActiveChallenge != null && ActiveChallenge.Type == "Bet")
        {
            // For example, with a bet of 100 and a Bet challenge targeting 1000, the tenth bet
            // brings Progress to 1000 and IsCompleted holds.
            ActiveChallenge.Progress += betAmount;
            if (IsCompleted(ActiveChallenge))
            {
                InitChallengeDialog(ui, ActiveChallenge, "completion");
            }
        }
    }

    public void OnSpinResult(Spin spin, SimpleMachineView view, UILogic ui)
    {
        if (ActiveChallenge != null && ActiveChallenge.Type == "Win")
        {
            foreach (Winning winning in spin.Result.Winnings)
            {
                // Payouts of any other RewardType do not count toward the challenge.
                if (winning.Payout.RewardType == "Credits")
                {
                    ActiveChallenge.Progress += winning.Payout.Amount;
                }
            }
        }
    }

    public bool IsCompleted(Challenge challenge)
    {
        return challenge.Progress >= challenge.Target;
    }

    public void InitChallengeDialog(UILogic ui, Challenge challenge, string kind)
    {
        ui.ShowDialog("Challenge", kind + ": " + challenge.Type + " " + challenge.Progress + " of " + challenge.Target);

        // A completed challenge ends, so its completion shows once.
        if (kind == "completion")
        {
            // After this, ChallengeUI_OnClick finds no challenge and shows nothing.
            ActiveChallenge = null;
        }
    }
}
