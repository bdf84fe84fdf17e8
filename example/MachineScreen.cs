/*
 * Runs the game from a console. The constructor sets a bet of 100 and a Win challenge, builds a
 * watermark promotion whose modifier becomes the bonus feature, and puts UILogic, a HUD with its
 * buttons and labels, and a three-reel machine into GameObjects, then runs frames. Main prints the
 * screen, then passes each input line to Send. Send either clicks a named button or hands the line
 * to HTML5Callbacks.Process, then runs frames again and returns the new screen. The shown list
 * makes each dialog or celebration print only on the first look after it appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;

/// <summary>
/// Plays the host's part: builds the machine screen as Unity's scene would, then reads the player's lines from
/// standard input, "press <Button>" or a message of the HTML5 game, runs frames until the machine is idle and
/// prints what the player sees.
/// </summary>
public class MachineScreen
{
    public const string MachineName = "Example";
    public UILogic UI;
    public HTML5SpecificUI HUD;
    public SimpleMachineRoot Machine;
    public PromotionEvent Promotion;
    public WatermarkBonusFeatureModifier Feature;
    /// <summary>
    /// Holds every button made by Button(), keyed by its name. Send looks up the word after "press"
    /// here, and Show lists the ones whose GameObject is active.
    /// </summary>
    public Dictionary<string, UIButton> Buttons = new Dictionary<string, UIButton>();
    private WebViewObject webView = new WebViewObject();
    /// <summary>
    /// Holds the dialog and celebration objects already printed, so Opened reports each one once,
    /// even while it stays open.
    /// </summary>
    private List<GameObject> shown = new List<GameObject>();

    public static void Main()
    {
        MachineScreen screen = new MachineScreen();
        Console.Write(screen.Show());
        string line;
        // ReadLine returns null at the end of input, which ends the session.
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(screen.Send(line));
        }
    }

    public MachineScreen()
    {
        // SimpleMachineRoot.Spin deducts BetAmount on each spin, so the 10000 credits that
        // UserManager starts the user with cover 100 spins.
        UserManager.Instance.User.BetAmount = 100;
        // ChallengeManager.OnSpinResult adds each Credits payout to this challenge's Progress, and
        // IsCompleted holds once Progress reaches 1000.
        ChallengeManager.Instance.ActiveChallenge = new Challenge { Type = "Win", Target = 1000 };

        Dictionary<string, object> watermark = new Dictionary<string, object>
        {
            { "Type", WatermarkBonusFeatureModifier.ConfigKey }, { "SubMachines", new List<object>() }, { "Offset", new List<object> { 0.3, 0.3 } },
            { "FeatureName", "Watermark" }, { "Sfx", new List<object>() }, { "DropRate", 0.3 }, { "HitRate", 0.3 }, { "TeaseRate", 0.5 },
            { "WatermarkPercent", 0.2 }, { "CollectionName", "Watermark" },
            { "Results", new List<object> { Result(7, 3, 5, "Small"), Result(3, 5, 20, "Big") } }
        };
        // The watermark config has no "Machines" key; Modifier.ParseModifiers reads a key that a
        // config lacks from the parent config, so this list supplies it.
        Dictionary<string, object> parentConfig = new Dictionary<string, object> { { "Machines", new List<object> { MachineName } } };
        Promotion promotion = new Promotion(new Dictionary<string, object> { { "Modifiers", new List<object> { watermark } } }, parentConfig);
        Promotion = new PromotionEvent("WatermarkWeek", "", new Color(), "", "", "", new List<Condition>(), new List<Modifier>(), MachineName, "", promotion);
        Promotion.Activate();
        // The watermark is the only modifier config, so it is at index 0. The same object becomes
        // the machine's BonusFeature below.
        Feature = (WatermarkBonusFeatureModifier)promotion.Modifiers[0];

        UI = new GameObject("UILogic").AddComponent<UILogic>();
        HUD = new GameObject("HUD").AddComponent<HTML5SpecificUI>();
        // Each Button call also records the button in Buttons under its name, which is how "press
        // Spin" finds it.
        HUD.MenuButton = Button("Menu");
        HUD.MenuButtonSM = Button("MenuSM");
        HUD.SpinButton = Button("Spin");
        HUD.DoubleOrNothingButton = Button("DoubleOrNothing");
        HUD.SaleHUDButton = Button("Sale");
        HUD.ChallengeUI = Button("Challenge");
        HUD.LobbyButton = Button("Lobby");
        HUD.CreditsLabel = Label("Credits");
        HUD.WinLabel = Label("Win");
        HUD.ExpLabel = Label("Exp");
        HUD.BasicFeatureUILayer = Child(HUD.transform, "FeatureLayer");
        // FPSTracker logs a frame-rate event through StatsManager every REPORT_SECONDS of game
        // time.
        new GameObject("FPSTracker").AddComponent<FPSTracker>();

        Machine = new GameObject(MachineName).AddComponent<SimpleMachineRoot>();
        Machine.UI = UI;
        Machine.BonusFeature = Feature;
        Machine.View = Machine.gameObject.AddComponent<SimpleMachineView>();
        Machine.View.Root = Machine;
        Machine.View.SpinReelsSpeed = 10;
        for (int index = 0; index < 3; index++)
        {
            SimpleReelView reel = Child(Machine.transform, "Reel" + index).AddComponent<SimpleReelView>();
            reel.ReelIndex = index;
            reel.VisibleSymbolHeight = 3;
            // Each of the three reels gets the same eight-entry strip. With three visible rows,
            // the symbol views first show entries 0 to 2: Cherry Blank Bar.
            foreach (string symbol in "Cherry Blank Bar Blank Seven Blank Bell Blank".Split(' '))
            {
                reel.ReelSymbols.Add(new WeightedSymbol { Symbol = new Symbol { Name = symbol } });
            }
            Machine.View.Reels.Add(reel);
        }
        // Unity calls Start on a frame, not at AddComponent. Running frames here lets
        // SimpleMachineRoot.Start and UILogic.Start run before the first Show.
        RunUntilIdle();
    }

    public string Send(string line)
    {
        // "press " is six characters, so Substring(6) is the button name. "press Spin" looks up
        // "Spin".
        if (line.StartsWith("press "))
        {
            UIButton button;
            // An unknown name or a button whose GameObject is inactive returns the message at
            // once, without running any frames.
            if (!Buttons.TryGetValue(line.Substring(6), out button) || !button.gameObject.active)
            {
                return "no such button on the screen\n";
            }
            // The three messages go in the order a real click raises them, so a handler on up or
            // click can rely on the down handler having run.
            button.gameObject.SendMessage("OnMouseDown");
            button.gameObject.SendMessage("OnMouseUp");
            button.gameObject.SendMessage("OnMouseUpAsButton");
        }
        else
        {
            HTML5Callbacks.Process(line, MachineName, webView);
        }
        // Frames run after the input so that work it started for later frames, such as the reel
        // spin coroutine, gets to run before the screen is read.
        RunUntilIdle();
        return Show();
    }

    public void RunUntilIdle()
    {
        // Loops for as long as Host.RunFrame returns true; all the work happens in the calls.
        while (Host.RunFrame())
        {
        }
    }

    /// <summary>
    /// The HUD labels, the buttons shown, the reels with their marks (*), and the dialogs and win celebrations
    /// that opened since the last look.
    /// </summary>
    public string Show()
    {
        // The labels show their TextMesh text, which CreditAmountTarget writes, either at once or
        // through its count-up.
        string screen = "credits " + Text(HUD.CreditsLabel.gameObject) + ", win " + Text(HUD.WinLabel.gameObject) + ", exp " + Text(HUD.ExpLabel.gameObject) + ", buttons:";
        foreach (string button in Buttons.Keys.Where(key => Buttons[key].gameObject.active))
        {
            screen += " " + button;
        }
        screen += "\nreels:";
        foreach (SimpleReelView reel in Machine.View.Reels)
        {
            screen += " |";
            foreach (SimpleSymbol symbol in reel.GetSymbolViews())
            {
                // For example, a reel showing Cherry with a watermark, then Blank and Bar, adds "
                // | Cherry* Blank Bar".
                screen += " " + symbol.SymbolName + (symbol.Watermark != null ? "*" : "");
            }
        }
        // Only children carrying a TextMesh are printed. Dialogs under UILogic have one; the reels
        // under the machine do not, so they are left out.
        return screen + Opened(UI.transform, "dialog") + Opened(Machine.transform, "celebration") + "\n";
    }

    private string Opened(Transform parent, string kind)
    {
        string opened = "";
        for (int index = 0; index < parent.childCount; index++)
        {
            GameObject child = parent.GetChild(index).gameObject;
            if (!shown.Contains(child) && child.GetComponent<TextMesh>() != null)
            {
                shown.Add(child);
                opened += "\n" + kind + " " + child.name + ": " + Text(child);
            }
        }
        return opened;
    }

    private static string Text(GameObject gameObject)
    {
        return gameObject.GetComponent<TextMesh>().text;
    }

    /// <summary>
    /// BasicFeatureUI.Init prints Matches and Multiplier, so Result(7, 3, 5, "Small") reads "3
    /// marks pay x5".
    /// </summary>
    private static Dictionary<string, object> Result(int weight, int matches, int multiplier, string asset)
    {
        return new Dictionary<string, object> { { "Weight", weight }, { "Matches", matches }, { "Multiplier", multiplier }, { "Asset", asset } };
    }

    private GameObject Child(Transform parent, string childName)
    {
        GameObject child = new GameObject(childName);
        child.transform.parent = parent;
        return child;
    }

    private UIButton Button(string buttonName)
    {
        Buttons[buttonName] = Child(HUD.transform, buttonName).AddComponent<UIButton>();
        return Buttons[buttonName];
    }

    private CreditAmountTarget Label(string labelName)
    {
        GameObject label = Child(HUD.transform, labelName);
        // The TextMesh goes on first, because CreditAmountTarget and Text find it with
        // GetComponent.
        label.AddComponent<TextMesh>();
        return label.AddComponent<CreditAmountTarget>();
    }
}
