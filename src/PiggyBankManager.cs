using Engine;

public class PiggyBankManager
{
    public static readonly PiggyBankManager Instance = new PiggyBankManager();

    // A tenth of each bet goes into the piggy bank.
    public void OnBet(double betAmount)
    {
        UserManager.Instance.User.UpdateResource(new Resource { Name = "PiggyBank", Count = betAmount / 10 });
    }
}
