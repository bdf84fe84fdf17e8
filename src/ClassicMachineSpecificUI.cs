/*
 * HUD for one machine. Init finds the UILogic and makes this its CurrentSlotMachineUI;
 * SimpleMachineRoot and SimpleMachineView reach the labels and BasicFeatureUI through that
 * reference. The Update methods take absolute values and turn them into increments on the labels.
 * The remaining methods scale the spin button on press, show challenge progress, toggle the sale
 * button, and spawn short-lived coin objects.
 */
using System.Collections;
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class ClassicMachineSpecificUI : MonoBehaviour
{
    public UILogic UI;
    public UIButton MenuButton;
    public UIButton MenuButtonSM;
    public UIButton SpinButton;
    public UIButton DoubleOrNothingButton;
    public UIButton SaleHUDButton;
    public UIButton ChallengeUI;
    public UIButton LobbyButton;
    public GameObject BasicFeatureUILayer;
    public BasicFeatureUI BasicFeatureUI;
    public CreditAmountTarget CreditsLabel;
    public CreditAmountTarget WinLabel;
    public CreditAmountTarget ExpLabel;

    public virtual void Init()
    {
        // Init must run before any spin, because SimpleMachineRoot.Spin calls
        // UI.CurrentSlotMachineUI.UpdateCredits.
        UI = FindObjectOfType<UILogic>();
        UI.CurrentSlotMachineUI = this;

        // Only the menu button is subscribed here. A null MenuButton is allowed and skipped.
        if (MenuButton != null)
        {
            MenuButton.OnUp += UI.UIMenu;
        }
    }

    public void OnSpinDown()
    {
        SpinButton.transform.localScale = new Vector3(0.9f, 0.9f, 1);
    }

    public void OnSpinUp()
    {
        SpinButton.transform.localScale = new Vector3(1, 1, 1);
    }

    public void ChallengeUI_OnClick()
    {
        Challenge challenge = ChallengeManager.Instance.ActiveChallenge;
        if (challenge != null)
        {
            ChallengeManager.Instance.InitChallengeDialog(UI, challenge, "progress");
        }
    }

    // The sale button shows while one of the user's promotions is still active.
    public void InitSaleButton()
    {
        User user = UserManager.Instance.User;
        // For an active event key "WatermarkWeek", this checks the resource
        // "WatermarkWeek_active". GetResource gives Count 0 for a missing name, so a key without
        // that resource hides the button.
        SaleHUDButton.gameObject.SetActive(user.ActivePromotionalEvents.Exists(key => user.GetResource(key + "_active").Count > 0));
    }

    public void UpdateCredits(double credits, bool immediate = false)
    {
        // For example, a label at Target 10000 and credits of 9900 give Increment(-100). Passing
        // the full balance each time keeps the label in step with the user.
        CreditsLabel.Increment(credits - CreditsLabel.Target, immediate, 1);
    }

    public void UpdateExp(double exp, bool immediate = false)
    {
        ExpLabel.Increment(exp - ExpLabel.Target, immediate, 1);
    }

    public void UpdateWin(double win, bool add, bool immediate)
    {
        // With add true, the win is stacked on the current total; with add false, the label moves
        // to exactly win.
        WinLabel.Increment(add ? win : win - WinLabel.Target, immediate, 1);
    }

    public void SpinBetDoober(int count)
    {
        StartCoroutine(Doober(count));
    }

    // Coins fly from the HUD for a second.
    private IEnumerator Doober(int count)
    {
        List<GameObject> coins = new List<GameObject>();
        for (int index = 0; index < count; index++)
        {
            GameObject coin = new GameObject("Coin");
            coin.transform.parent = transform;
            coins.Add(coin);
        }

        yield return new WaitForSeconds(1);
        // The coins live for one second of game time, then each is destroyed.
        coins.ForEach(coin => Destroy(coin));
    }
}
