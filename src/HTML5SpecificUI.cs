/*
 * Slot machine HUD for web-view machines. On Start it runs the base Init, then wires its buttons
 * to the scene's UILogic and fills the credits, win and experience displays from the saved user.
 */
using UnityEngine;

public class HTML5SpecificUI : ClassicMachineSpecificUI
{
    private void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        // UI must be assigned before the subscriptions below, because they bind UILogic methods.
        UI = FindObjectOfType<UILogic>();

        if (MenuButtonSM != null)
        {
            MenuButtonSM.OnUp += UI.UIMenu;

            // An experiment value of 1 shows the alternate menu button and hides the standard one.
            // Any other value does the reverse.
            if (UserManager.Instance.GetExperiment("PiggyBank") == 1)
            {
                MenuButton.gameObject.SetActive(false);
                MenuButtonSM.gameObject.SetActive(true);
            }
            else
            {
                MenuButton.gameObject.SetActive(true);
                MenuButtonSM.gameObject.SetActive(false);
            }
        }

        if (SpinButton != null)
        {
            SpinButton.OnDown += UI.UISpin_Down;
            // Both handlers run on press, in subscription order: UILogic first, then this class.
            SpinButton.OnDown += OnSpinDown;

            SpinButton.OnUp += UI.UISpin_Up;
            SpinButton.OnUp += OnSpinUp;
        }

        if (DoubleOrNothingButton != null)
        {
            DoubleOrNothingButton.gameObject.SetActive(false);
        }

        if (SaleHUDButton != null)
        {
            SaleHUDButton.OnClick += UI.UIShowPurchaseDialog;
        }

        if (ChallengeUI != null)
        {
            ChallengeUI.OnClick += ChallengeUI_OnClick;
        }

        InitSaleButton();

        // Unlike the other buttons, LobbyButton is subscribed without a null check, so it must be
        // assigned.
        LobbyButton.OnUp += UI.GotoLobby;

        UpdateCredits(UserManager.Instance.User.Credits, true);
        // The win display starts at zero.
        UpdateWin(0, false, true);
        UpdateExp(UserManager.Instance.User.Exp, true);
    }
}
