/*
 * Screen-level UI. Every dialog is a child GameObject with a TextMesh, which is what
 * MachineScreen.Show lists. Start subscribes the loading dialog to HTML5Callbacks progress and
 * load-complete, and shows 0% right away. Loading keeps at most one dialog, replacing it on each
 * progress report. A spin takes a down and up pair: UISpin_Up spins the first SimpleMachineRoot
 * found only after a UISpin_Down, and clears the press either way.
 */
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILogic : MonoBehaviour
{
    public ClassicMachineSpecificUI CurrentSlotMachineUI;
    private GameObject loadingDialog;
    private bool spinPressed = false;

    private void Start()
    {
        HTML5Callbacks.OnProgress += ShowLoading;
        HTML5Callbacks.OnLoadComplete += CloseLoading;
        ShowLoading(0);
    }

    /// <summary>
    /// Each dialog is a GameObject under UILogic, named after it, whose TextMesh says what it shows.
    /// </summary>
    public GameObject ShowDialog(string dialogName, string text)
    {
        GameObject dialog = new GameObject(dialogName);
        dialog.transform.parent = transform;
        dialog.AddComponent<TextMesh>().text = text;
        return dialog;
    }

    private void ShowLoading(double progress)
    {
        // Closing first destroys the previous loading dialog, so each report leaves a single fresh
        // one.
        CloseLoading();
        // For example, progress 0.5 reads "Loading 50%".
        loadingDialog = ShowDialog("Loading", "Loading " + progress * 100 + "%");
    }

    private void CloseLoading()
    {
        if (loadingDialog != null)
        {
            Destroy(loadingDialog);
            loadingDialog = null;
        }
    }

    public void ShowLevelUpDialog(Level level)
    {
        // For example, level 3 reads "Level 3: 300 credits", matching Level.CreditGrant.
        ShowDialog("LevelUp", "Level " + level.LevelNum + ": " + level.CreditGrant + " credits");
    }

    public void DisplayOutOfCreditsDialog(string source)
    {
        // Trim drops the trailing space when source is empty.
        ShowDialog("OutOfCredits", ("Out of credits " + source).Trim());
    }

    public void ShowPurchaseDialog(string source)
    {
        ShowDialog("Purchase", "Buy credits from " + source);
    }

    public void UIShowPurchaseDialog()
    {
        ShowPurchaseDialog("SaleHUDButton");
    }

    public void UIMenu()
    {
        ShowDialog("Menu", "Menu");
    }

    // A win of ten times the bet or more asks the user for a rating, once.
    public void TryRateAppFlow(double multiplier)
    {
        User user = UserManager.Instance.User;
        // For example, a win of 12 times the bet with RateAppAsked at 0 asks and sets it to 1, so
        // a later win of 15 times asks nothing.
        if (multiplier >= 10 && user.GetResource("RateAppAsked").Count == 0)
        {
            user.SetResource("RateAppAsked", 1);
            ShowDialog("RateApp", "Rate this app");
        }
    }

    public void GotoLobby()
    {
        SceneManager.LoadScene("Lobby");
    }

    public void UISpin_Down()
    {
        spinPressed = true;
    }

    public void UISpin_Up()
    {
        SimpleMachineRoot machine = FindObjectOfType<SimpleMachineRoot>();
        // An up without a preceding down does nothing. With no machine in the scene, the press is
        // dropped.
        if (spinPressed && machine != null)
        {
            machine.Spin();
        }
        spinPressed = false;
    }
}
