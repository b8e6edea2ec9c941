using UnityEngine;
using RennoVex.Internal.Control;

/// <summary>
/// If attached to a Nubby Paint tutorial page, dismissing the page
/// opens the reward page in the browser and marks the reward
/// as claimed on the ball.
/// </summary>
public class FreeNubbyOnTutorialDismiss : TutorialPageAction
{
    /// <summary>
    /// Only the dismissal matters here; the reward link carries the ball's MAC address.
    /// </summary>
    private void OnPageDisplayed(TutorialPage page, bool displayed)
    {
        if (!displayed)
        {
            //First we open their browser to let them know they unlocked their Nubby
            string mac = SpheroApp.Instance.StatusControl.Mac;
            Application.OpenURL("https://www.reward.example/level-20-congratulations/?mac_address=" + mac);

            //We need to mark this as completed when we are logged out without internet
            //so this tutorial won't be played when the app is relaunched and we should
			//avoid letting them claim 2 Nubbies if they do this.
            MarkCompletedOnBall();
        }
    }

    /// <summary>
    /// Sets a flag bit on the ball's soul data so the claim is stored on the ball itself; it
    /// returns quietly when there is no app, ball or soul control.
    /// </summary>
    private void MarkCompletedOnBall()
    {
		SpheroApp app = SpheroApp.Instance;

        if (app == null)
        {
            return;
        }

        var sphero = app.Sphero;
        if (sphero == null)
        {
            return;
        }

        ISoulControl soulControl = sphero.SoulControl;
        if (soulControl == null)
        {
            return;
        }

        // ORing sets the bit and leaves every other flag in the bank as it is.
        soulControl.SuperSecretFlagsBank3 |= 0x0000000200000000;
		app.AnalyticsControl.Log("CompletedLevel20Tutorial");
    }

    public override void Initialize(TutorialPage page)
    {
        page.OnPageDisplayed += OnPageDisplayed;
    }
}
