/*
 * Choices shown after death, each logging an analytics event under the panel's name. Cancel ends
 * the game. Revive restores the player directly in the editor, or through TaoLu's reward video
 * task elsewhere.
 */
using UnityEngine;

public class RevivePanel : Panel
{
    public void OnCancel()
    {
        Close();
        GoogleAnalyticsV4.instance.LogEvent(name, "Cancel", string.Empty, 0);
        GameController.GetInstance().GameOver();
    }

    public void OnRevive()
    {
        Close();
        GoogleAnalyticsV4.instance.LogEvent(name, "Revive", string.Empty, 0);
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Player.GetInstance().Revive();
        }
        else
        {
            TaoLu.Relive();
        }
    }
}
