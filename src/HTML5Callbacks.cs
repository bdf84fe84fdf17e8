/*
 * Dispatches comma-separated messages sent from the embedded web game: the first field selects a
 * case, and the second field, where a case uses it, is parsed as a number or as a list. Bets and
 * wins change the shared user's credits and experience, notify the challenge, piggy bank and stats
 * managers, save the user, and refresh the current slot machine UI when one exists. Load messages
 * raise the static OnProgress and OnLoadComplete events. The helper methods push state back into
 * the page by evaluating JavaScript calls on the given web view.
 */
using Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTML5 Callbacks called by GameClient.target or similar LUT messages in javascript.
/// Format: "callback,params..."  The callback should always be the first entry.
/// </summary>
public static class HTML5Callbacks
{
    public static event Action<double> OnProgress;
    public static event Action OnLoadComplete;

    public static void Process(string msg, string machineName, WebViewObject webViewObject)
    {
        // The split does no trimming. Cases that read parameters[1] throw IndexOutOfRangeException
        // if the message contains no comma.
        string[] parameters = msg.Split(',');
        string callback = parameters[0];

        User user = UserManager.Instance.User;
        // ui is null when the scene has no UILogic. Cases that call methods on it check for null
        // first, while the manager calls receive it as it is.
        UILogic ui = GameObject.FindObjectOfType<UILogic>();

        switch (callback)
        {
            case "wagerMade":
                double betAmount;
                // If the amount is not numeric, the whole case is skipped without any message.
                if (double.TryParse(parameters[1], out betAmount))
                {
                    // The balance is not checked here. For example, 100 credits with a bet of 20
                    // leaves 80.
                    user.Credits -= betAmount;
                    user.Exp += user.GetExpRewardForSpin(betAmount, UserManager.Instance.GetExpMultiplier(machineName));
                    // The bet is stored so that a later creditsWon can fill Spin.BetAmount and
                    // compute the win multiplier from it.
                    user.BetAmount = betAmount;

                    ChallengeManager.Instance.OnBet(betAmount, ui);
                    PiggyBankManager.Instance.OnBet(betAmount);
					// Saving comes after the challenge and piggy bank updates, so the saved state
					// includes their changes.
					UserManager.Instance.Save();

                    // heartbeatstats data
                    StatsManager.Instance.AppendHeartbeatStatsData("Outflow", machineName, betAmount);

                    if (ui != null && ui.CurrentSlotMachineUI != null)
                    {
                        ui.CurrentSlotMachineUI.SpinBetDoober(5);
                        ui.CurrentSlotMachineUI.UpdateExp(user.Exp);
                        ui.CurrentSlotMachineUI.UpdateCredits(user.Credits, true);
                    }
                }
                break;

            case "creditsWon":
                double winAmount;
                if (double.TryParse(parameters[1], out winAmount))
                {
                    user.Credits += winAmount;

                    // The page reports a win only as an amount, so a single credits payout is
                    // wrapped in a SpinResult and Spin. This lets the challenge manager process it
                    // like any other spin.
                    SpinResult winResult = new SpinResult
                    {
                        Winnings = new List<Winning>()
						{
							new Winning()
							{
								Payout = new Payout()
								{
									RewardType = "Credits",
									Amount = winAmount
								}
							}
						}
                    };

                    Spin spin = new Spin
                    {
                        BetAmount = user.BetAmount,
                        Result = winResult,
                        User = user
                    };

                    ChallengeManager.Instance.OnSpinResult(spin, null, ui);
					UserManager.Instance.Save();

                    // Zero wins are not recorded as inflow.
                    if (winAmount > 0)
                    {
                        StatsManager.Instance.AppendHeartbeatStatsData("Inflow", machineName, winAmount);
                    }

                    if (ui != null)
                    {
                        // The level-up check runs only when a UILogic exists.
                        if (user.CheckLevelUp())
                        {
                            ui.ShowLevelUpDialog(user.Level);
                            EmailRequestManager.Instance.AttemptToCollect();

                            StatsManager.Instance.LogEvent("levelUp", new Dictionary<string, object>
							{
								{"level", user.Level.LevelNum.ToString()}
							});
                            StatsManager.Instance.Milestone("level_" + user.Level.LevelNum);

                            if (user.Level.CreditGrant > 0)
                            {
                                StatsManager.Instance.AppendHeartbeatStatsData("Inflow", "levelUp", user.Level.CreditGrant);
                                // When the new level grants credits, the page's balance is
                                // refreshed from the user's current credits.
                                UpdateCredits(webViewObject);
                            }
                        }

                        if (ui.CurrentSlotMachineUI != null)
                        {
                            ui.CurrentSlotMachineUI.UpdateCredits(user.Credits);
                        }

                        // For example, a win of 50 on a stored bet of 10 gives 5. If no bet has
                        // been stored yet (BetAmount 0), the double division yields Infinity, or
                        // NaN for a zero win, rather than throwing.
                        double multiplier = winAmount / user.BetAmount;
                        ui.TryRateAppFlow(multiplier);

                        Challenge activeChallenge = ChallengeManager.Instance.ActiveChallenge;
                        if (activeChallenge != null && ChallengeManager.Instance.IsCompleted(activeChallenge))
                        {
                            ChallengeManager.Instance.InitChallengeDialog(ui, activeChallenge, "completion");
                        }
                    }
                }
                break;

            case "insufficientBalance":
                if (ui != null)
                {
                    ui.DisplayOutOfCreditsDialog(null);

                    StatsManager.Instance.LogEvent("outOfCredits", new Dictionary<string, object>
					{
						{"level", user.Level.LevelNum.ToString()},
						{"machine", machineName},
						{"isFeatured", (user.GetResource("isFeatured").Count == 1)}
					});
                }
                break;

            case "buy":
                if (ui != null)
                {
                    ui.ShowPurchaseDialog("BottomUI");
                }
                break;

            case "loadProgress":
                double loadProgress;
                // The event is raised only when the value parses and at least one handler is
                // subscribed.
                if (double.TryParse(parameters[1], out loadProgress)
                    && OnProgress != null)
                {
                    OnProgress(loadProgress);
                }
                break;

            case "loadComplete":
                // The page gets the balance and the sound state before listeners are told that
                // loading has finished.
                webViewObject.EvaluateJS("GameClient.target.update(" + user.Credits + ");");
                OnSoundSettingsChanged(webViewObject);

                if (OnLoadComplete != null)
                {
                    OnLoadComplete();
                }
                break;

            case "reloadGame":
                Debug.Log("HTML5 reloadGame callback!");
                break;

            case "perf":
                // The second field is split on '-' and the pieces are handed to FPSTracker
                // unparsed.
                string[] overrides = parameters[1].Split('-');
                FPSTracker.ExternalFPSOverrides = overrides;
                break;

            default:
                Debug.Log("Received unknown HTML callback: " + callback);
                break;
        }
    }

    /// <summary>
    /// Tell the JS layer that the sound settings changed.
    /// ({mute: Bool})
    /// </summary>
    public static void OnSoundSettingsChanged(WebViewObject webViewObject)
    {
        // bool.ToString gives "True" or "False", so lowering it produces the JavaScript literals
        // true or false.
        webViewObject.EvaluateJS("GameClient.target.toggleSound(" + UserManager.Instance.User.MuteAll.ToString().ToLower() + ");");
    }

    public static void TurnOffSounds(WebViewObject webViewObject)
    {
        // Mutes the page regardless of the user's MuteAll setting.
        webViewObject.EvaluateJS("GameClient.target.toggleSound(true);");
    }

    /// <summary>
    /// Tell the JS layer that the user has credits and should update their UI.
    /// </summary>
    public static void UpdateCredits(WebViewObject webViewObject)
    {
        webViewObject.EvaluateJS("GameClient.target.update(" + UserManager.Instance.User.Credits + ");");
    }

    public static void ShowPaylines(WebViewObject webViewObject)
    {
        webViewObject.EvaluateJS("GameClient.target.showPaylines()");
    }

    public static void StopSpins(WebViewObject webViewObject)
    {
        webViewObject.EvaluateJS("GameClient.target.stopSpin()");
    }
}
