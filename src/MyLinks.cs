using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handlers for the link buttons; each opens a fixed address in the system's default browser.
/// </summary>
public class MyLinks : MonoBehaviour
{
    /// <summary>
    /// Importa o link da minha Live
    /// </summary>
    public void TwitchURL()
    {
        Application.OpenURL("https://www.twitch.tv/examplestreamer");
    }
    /// <summary>
    /// Importa o link do Discord
    /// </summary>
    public void DiscordURL()
    {
        Application.OpenURL("https://discord.gg/exampleinvite");
    }
    /// <summary>
    /// Importa o link do GitHub deste Script
    /// </summary>
    public void GithubURL()
    {
        Application.OpenURL("https://github.com/examplestreamer/DBD_Killer_Vote_4_Twitch");
    }
    /// <summary>
    /// Importa o link para doações
    /// </summary>
    public void CafeURL()
    {
        // The hosted_button_id value is inserted as it stands and is not checked here.
        Application.OpenURL("https://www.paypal.com/donate/?hosted_button_id=YOUR_PAYPAL_BUTTON_ID");
    }
}
