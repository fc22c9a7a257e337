using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Keeps a TLS IRC connection to Twitch chat, reads one line per frame and passes each chat message
/// on as (sender, text) through OnChatMessage.
/// </summary>
public class TwitchConnect : MonoBehaviour
{
    /// <summary>
    /// Importa o painel de login da aba SETUP
    /// </summary>
    public GameObject loginPanel;
    /// <summary>
    /// Importa o campo de nomeDoBot
    /// </summary>
    public TMP_InputField botLoginField;
    /// <summary>
    /// Importa o campo de seu nickName
    /// </summary>
    public TMP_InputField channelField;
    /// <summary>
    /// Importa o campo de OAuth
    /// </summary>
    public TMP_InputField oAuthField;
    /// <summary>
    /// Importa o botão para iniciar a votação
    /// </summary>
    public GameObject startKillerVote;
    /// <summary>
    /// Importa o botão para resetar os votos
    /// </summary>
    public GameObject resetVoteData;
    /// <summary>
    /// Importa o painel do Multiple Vote Toggle
    /// </summary>
    public GameObject multipleVoteTog;
    /// <summary>
    /// Importa o icone do Twitch
    /// </summary>
    public GameObject twitchIcon;
    /// <summary>
    /// Importa o icone do Discord
    /// </summary>
    public GameObject discordIcon;
    /// <summary>
    /// Importa o icone do Github
    /// </summary>
    public GameObject githubIcon;
    /// <summary>
    /// Importa o icone de donation
    /// </summary>
    public GameObject cafeIcon;

    /// <summary>
    /// Listeners get the sender's login name first and the message text second.
    /// </summary>
    public UnityEvent<string, string> OnChatMessage;

    /// <summary>
    /// Indica se o bot está conectado
    /// </summary>
    bool isConnected;
    /// <summary>
    /// Indica se o bot fez login na live
    /// </summary>
    bool isLogged;
    /// <summary>
    /// Importa o campo de informação do bot conectado ou não
    /// </summary>
    public Text connectionInfo;
    /// <summary>
    /// Informa o TCP client do bot
    /// </summary>
    TcpClient Twitch;
    /// <summary>
    /// Informa o Reader do bot
    /// </summary>
    StreamReader Reader;
    /// <summary>
    /// Informa o Writer do bot
    /// </summary>
    StreamWriter Writer;
    /// <summary>
    /// Informa a leitura da próxima linha do chat, feita em segundo plano
    /// </summary>
    Task<string> NextLine;
    /// <summary>
    /// Informa a url do Twitch em IRC
    /// </summary>
    public string URL = "irc.chat.twitch.tv";
    /// <summary>
    /// Informa a porta TCP
    /// </summary>
    const int PORT = 6697;
    /// <summary>
    /// Contador de Ping do painel
    /// </summary>
    float PingCounter;

    /// <summary>
    /// Conecta ao chat do Twitch e salva as informações do login e nickname nas preferências do Unity (Onde o script está instalado).
    /// </summary>
    public void ConnectToTwitch()
    {
        // All three fields are required; an empty one makes the call do nothing and shows no
        // error.
        if (oAuthField.text != "" && botLoginField.text != "" && channelField.text != "")
        {
            Twitch = new TcpClient(URL, PORT);
            // Port 6697 is the TLS port, so the socket is wrapped and authenticated against the
            // same host name before any IRC text is sent.
            var sslStream = new SslStream(Twitch.GetStream(), false);
            sslStream.AuthenticateAsClient(URL);
            Reader = new StreamReader(sslStream);
            Writer = new StreamWriter(sslStream);
            NextLine = Reader.ReadLineAsync();

            // The OAuth token is saved to PlayerPrefs in plain form along with the names, so Awake
            // can refill the fields on the next launch.
            PlayerPrefs.SetString("oAuthField", oAuthField.text);
            PlayerPrefs.SetString("botLoginField", botLoginField.text);
            PlayerPrefs.SetString("channelField", channelField.text);

            // The order PASS, NICK, JOIN follows IRC login; names are lower-cased, and the channel
            // gets the # prefix.
            Writer.WriteLine("PASS " + oAuthField.text);
            Writer.WriteLine("NICK " + botLoginField.text.ToLower());
            Writer.WriteLine("JOIN #" + channelField.text.ToLower());
            Writer.Flush();
            isConnected = true;
        }
    }
    /// <summary>
    /// Quando abrir o script, manter rodando em segundo plano, carrega as preferências (OAuth, Login e Nickname)
    /// </summary>
    void Awake()
    {
        // Keeps Update running while the window is unfocused, so pings and chat keep being
        // processed during a stream.
        Application.runInBackground = true;

        oAuthField.text = PlayerPrefs.GetString("oAuthField");
        botLoginField.text = PlayerPrefs.GetString("botLoginField");
        channelField.text = PlayerPrefs.GetString("channelField");

    }
    /// <summary>
    /// Faz o ping a cada 60s e reconecta caso seja desconectado
    /// </summary>
    void Update()
    {
        if (isConnected == true)
        {
            PingCounter += Time.deltaTime;

            // Connected reflects the last socket operation, so a dropped link is usually noticed
            // only after a write fails; reconnecting also saves the prefs again.
            if (Twitch.Connected == false)
            {
                ConnectToTwitch();
            }

            // Sends a keep-alive after more than 60 seconds of frame time; the counter only grows
            // while connected.
            if (PingCounter > 60)
            {
                Writer.WriteLine("PING irc.chat.twitch.tv");
                Writer.Flush();
                PingCounter = 0;
            }

            // The next line is read in the background, so lines that arrived together and wait in
            // the reader are handled too; at most one line is taken per frame, so a burst of
            // messages is handled over several frames. A closed stream gives no line.
            if (NextLine.IsCompletedSuccessfully && NextLine.Result != null)
            {
                Debug.Log("DBDVK está conectado: " + Twitch.Connected.ToString());
                connectionInfo.text = "Connected!";
                connectionInfo.color = new Color32(93, 154, 56, 255);

                var Message = NextLine.Result;
                NextLine = Reader.ReadLineAsync();

                // The server closes the connection unless its own keep-alive PING is answered.
                if (Message.StartsWith("PING"))
                {
                    Writer.WriteLine("PONG" + Message.Substring(4));
                    Writer.Flush();
                }

                if (Message.Contains("PRIVMSG"))
                {
                    var splitpoint = Message.IndexOf("!");
                    var chatter = Message.Substring(1, splitpoint - 1);

                    // The message is everything after the first ':' past index 0, which gives "hi"
                    // in the example above.
                    splitpoint = Message.IndexOf(":", 1);
                    var chatMessage = Message.Substring(splitpoint + 1);

                    OnChatMessage?.Invoke(chatter, chatMessage);
                }
                // The first line received from the server counts as a successful login.
                DisableLoginPanel();
            }
        }
    }

    /// <summary>
    /// Após o login, desabilita o painel de login e mostra os outros painéis quando o login estiver feito
    /// </summary>
    void DisableLoginPanel()
    {
        // Runs once; later calls do nothing after isLogged is set.
        if(isLogged == false)
        {
            loginPanel.SetActive(false);
            startKillerVote.SetActive(true);
            resetVoteData.SetActive(true);
            multipleVoteTog.SetActive(true);
            twitchIcon.SetActive(true);
            discordIcon.SetActive(true);
            githubIcon.SetActive(true);
            cafeIcon.SetActive(true);
            isLogged = true;
        }
    }
}
