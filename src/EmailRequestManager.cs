/*
 * Shows the e-mail request dialog at most once per user: the EmailRequested resource is set before
 * showing, so every later call finds it nonzero and skips.
 */
using Engine;
using UnityEngine;

public class EmailRequestManager
{
    public static readonly EmailRequestManager Instance = new EmailRequestManager();

    // The user is asked once.
    public void AttemptToCollect()
    {
        User user = UserManager.Instance.User;
        if (user.GetResource("EmailRequested").Count == 0)
        {
            user.SetResource("EmailRequested", 1);
            GameObject.FindObjectOfType<UILogic>().ShowDialog("EmailRequest", "Enter your e-mail address");
        }
    }
}
