/*
 * Keeps a local SQLite tally of votes for 31 killers and resets both that tally and the on-screen
 * results. Start finds the 31 percentage labels by object name, then opens the database and
 * creates the two tables. That leaves one open connection and one shared command, which the public
 * methods reuse. InsertInitialConfig seeds one row per killer. ResetData zeroes the votes, clears
 * the voter list and sets every bar, label and in-memory counter on the ChatKillerVote component
 * back to zero. Both public methods depend on Start having run first, because the command exists
 * only after Connection.
 */
using System.Data;
using Mono.Data.SqliteClient;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;


/// <summary>
/// Must sit on an active object so that Unity calls Start. Throughout the class, position N links
/// the N-th percentBar, the N-th Value label, the N-th counter field on ChatKillerVote and the N-th
/// seeded killer name.
/// </summary>
public class MyDBConnection : MonoBehaviour
{
    /// <summary>
    /// Importa o script ChatKillerVote
    /// </summary>
    public GameObject killerList;
    /// <summary>
    /// Dados para os campos do 1 o 3 killer mais votado
    /// </summary>
    public RawImage imageToChangeTop1;
    /// <summary>
    /// Each of the three top places has an image, a background and a vote-count text. ResetData
    /// only disables these nine components and leaves their contents as they were.
    /// </summary>
    public UnityEngine.UI.Image votosBackground1;
    public TMP_Text votesKiller1;
    public RawImage imageToChangeTop2;
    public UnityEngine.UI.Image votosBackground2;
    public TMP_Text votesKiller2;
    public RawImage imageToChangeTop3;
    public UnityEngine.UI.Image votosBackground3;
    public TMP_Text votesKiller3;
    /// <summary>
    /// Mostra o toggle de votar multiplas vezes de todos os usuários
    /// </summary>
    public GameObject multipleVoteTog;

    /// <summary>
    /// Connection string with a relative file name, so the database file is looked up relative to
    /// the process's working directory.
    /// </summary>
    private string dbFile = "URI=File:DBDbase.db";
    /// <summary>
    /// Opened in Connection and not closed anywhere in this class, so it backs every later command
    /// for the life of the component.
    /// </summary>
    private IDbConnection connection;
    /// <summary>
    /// One command shared by every method. Each step overwrites CommandText and then executes, so
    /// one statement must finish before the next is assigned.
    /// </summary>
    private IDbCommand command;
    private IDataReader reader;
    /// <summary>
    /// Importa o componente de texto total de votos
    /// </summary>
    public TMP_Text totalDeVotos;
    /// <summary>
    /// Private label objects for the 31 percentage texts, filled by name lookup in Start rather
    /// than in the inspector. Value1 pairs with percentBar1, Value2 with percentBar2, and so on.
    /// </summary>
    GameObject Value1;
    GameObject Value2;
    GameObject Value3;
    GameObject Value4;
    GameObject Value5;
    GameObject Value6;
    GameObject Value7;
    GameObject Value8;
    GameObject Value9;
    GameObject Value10;
    GameObject Value11;
    GameObject Value12;
    GameObject Value13;
    GameObject Value14;
    GameObject Value15;
    GameObject Value16;
    GameObject Value17;
    GameObject Value18;
    GameObject Value19;
    GameObject Value20;
    GameObject Value21;
    GameObject Value22;
    GameObject Value23;
    GameObject Value24;
    GameObject Value25;
    GameObject Value26;
    GameObject Value27;
    GameObject Value28;
    GameObject Value29;
    GameObject Value30;
    GameObject Value31;

    /// <summary>
    /// Inspector-assigned bars whose horizontal scale shows a killer's share. ResetData collapses
    /// each one to zero width.
    /// </summary>
    public UnityEngine.UI.Image percentBar1;
    public UnityEngine.UI.Image percentBar2;
    public UnityEngine.UI.Image percentBar3;
    public UnityEngine.UI.Image percentBar4;
    public UnityEngine.UI.Image percentBar5;
    public UnityEngine.UI.Image percentBar6;
    public UnityEngine.UI.Image percentBar7;
    public UnityEngine.UI.Image percentBar8;
    public UnityEngine.UI.Image percentBar9;
    public UnityEngine.UI.Image percentBar10;
    public UnityEngine.UI.Image percentBar11;
    public UnityEngine.UI.Image percentBar12;
    public UnityEngine.UI.Image percentBar13;
    public UnityEngine.UI.Image percentBar14;
    public UnityEngine.UI.Image percentBar15;
    public UnityEngine.UI.Image percentBar16;
    public UnityEngine.UI.Image percentBar17;
    public UnityEngine.UI.Image percentBar18;
    public UnityEngine.UI.Image percentBar19;
    public UnityEngine.UI.Image percentBar20;
    public UnityEngine.UI.Image percentBar21;
    public UnityEngine.UI.Image percentBar22;
    public UnityEngine.UI.Image percentBar23;
    public UnityEngine.UI.Image percentBar24;
    public UnityEngine.UI.Image percentBar25;
    public UnityEngine.UI.Image percentBar26;
    public UnityEngine.UI.Image percentBar27;
    public UnityEngine.UI.Image percentBar28;
    public UnityEngine.UI.Image percentBar29;
    public UnityEngine.UI.Image percentBar30;
    public UnityEngine.UI.Image percentBar31;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns only an active object whose name matches exactly, such as "Value
        // (1)". A label that is inactive or renamed at this moment leaves its field null, and
        // ResetData then throws when it reaches that label's GetComponent call.
        Value1 = GameObject.Find("Value (1)");
        Value2 = GameObject.Find("Value (2)");
        Value3 = GameObject.Find("Value (3)");
        Value4 = GameObject.Find("Value (4)");
        Value5 = GameObject.Find("Value (5)");
        Value6 = GameObject.Find("Value (6)");
        Value7 = GameObject.Find("Value (7)");
        Value8 = GameObject.Find("Value (8)");
        Value9 = GameObject.Find("Value (9)");
        Value10 = GameObject.Find("Value (10)");
        Value11 = GameObject.Find("Value (11)");
        Value12 = GameObject.Find("Value (12)");
        Value13 = GameObject.Find("Value (13)");
        Value14 = GameObject.Find("Value (14)");
        Value15 = GameObject.Find("Value (15)");
        Value16 = GameObject.Find("Value (16)");
        Value17 = GameObject.Find("Value (17)");
        Value18 = GameObject.Find("Value (18)");
        Value19 = GameObject.Find("Value (19)");
        Value20 = GameObject.Find("Value (20)");
        Value21 = GameObject.Find("Value (21)");
        Value22 = GameObject.Find("Value (22)");
        Value23 = GameObject.Find("Value (23)");
        Value24 = GameObject.Find("Value (24)");
        Value25 = GameObject.Find("Value (25)");
        Value26 = GameObject.Find("Value (26)");
        Value27 = GameObject.Find("Value (27)");
        Value28 = GameObject.Find("Value (28)");
        Value29 = GameObject.Find("Value (29)");
        Value30 = GameObject.Find("Value (30)");
        Value31 = GameObject.Find("Value (31)");
        // Runs after all lookups, so the labels are resolved before the database is touched.
        Connection();
    }

    /// <summary>
    /// Creates the connection and both tables. IF NOT EXISTS keeps existing tables and their votes
    /// across restarts instead of recreating them.
    /// </summary>
    void Connection()
    {

        // CreateCommand binds the shared command to this connection. Open must come before the
        // first ExecuteNonQuery below.
        connection = new SqliteConnection(dbFile);
        command = connection.CreateCommand();

        connection.Open();

        // The UNIQUE constraint on killer is what lets InsertInitialConfig run again without
        // adding duplicate rows. Because votes defaults to 0, seeding needs only the name.
        string cmd = "CREATE TABLE IF NOT EXISTS killers_votes (id INTEGER PRIMARY KEY AUTOINCREMENT, killer TEXT UNIQUE, votes INTEGER DEFAULT 0);";
        command.CommandText = cmd;
        command.ExecuteNonQuery();

        // Holds at most one row per voter name, since UNIQUE rejects a second insert of the same
        // name. ResetData empties it.
        string cmd2 = "CREATE TABLE IF NOT EXISTS user_voted (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT UNIQUE);";
        command.CommandText = cmd2;
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// Seeds the killer rows. Requires Start to have run, since command is null until Connection
    /// assigns it. Running it again changes nothing: INSERT OR IGNORE skips any name already
    /// present, so existing vote counts are kept rather than reset to 0.
    /// </summary>
    public void InsertInitialConfig()
    {
        // Thirty-one statements in one text, in the same order as the bars, labels and counter
        // fields in ResetData. For example, the first name, 'Trapper', lines up with percentBar1,
        // Value1 and trapper, and the seventeenth, 'Demogorgon', with percentBar17 and
        // demongorgon.
        string cmd = "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Trapper');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Wraith');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Hillbilly');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Nurse');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Shape');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Hag');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Doctor');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Huntress');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Cannibal');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Nightmare');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Pig');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Clown');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Spirit');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Legion');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Plague');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Ghost Face');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Demogorgon');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Oni');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Deathslinger');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Executioner');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Blight');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Twins');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Trickster');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Nemesis');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Cenobite');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Artist');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Onryō');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Dredge');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Mastermind');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Knight');" +
        "INSERT OR IGNORE INTO killers_votes (killer) VALUES ('Skull Merchant');";
        // The whole batch goes through the shared command in a single ExecuteNonQuery call.
        command.CommandText = cmd;
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// Deixa todos os votos em 0, apaga todos os usuários e deixa as barras de porcentagem em 0 quando a votação não está ativa
    /// </summary>
    public void ResetData()
    {
        // Logs the flag that this method branches on, so a reset that changes nothing can be
        // traced to canVote still being true.
        Debug.Log(killerList.GetComponent<ChatKillerVote>().canVote);
        // While ChatKillerVote reports canVote as true, nothing is reset: the database, the
        // displays and the counters are all left untouched.
        if (killerList.GetComponent<ChatKillerVote>().canVote == false)
        {
            // Rows are kept and only their counts are set to 0, so InsertInitialConfig does not
            // need to run again after a reset.
            string cmd = "UPDATE killers_votes SET votes = 0;";
            command.CommandText = cmd;
            command.ExecuteNonQuery();

            // Removes every recorded voter name, so the UNIQUE check on user_voted no longer
            // blocks any name.
            string cmd2 = "DELETE FROM user_voted;";
            command.CommandText = cmd2;
            command.ExecuteNonQuery();

            // The top-three displays are hidden rather than cleared, so they stay invisible until
            // other code enables them again.
            imageToChangeTop1.enabled = false;
            votosBackground1.enabled = false;
            votesKiller1.enabled = false;
            imageToChangeTop2.enabled = false;
            votosBackground2.enabled = false;
            votesKiller2.enabled = false;
            imageToChangeTop3.enabled = false;
            votosBackground3.enabled = false;
            votesKiller3.enabled = false;
            // The total text is written directly instead of being recomputed from the table, since
            // every count was just set to 0. The multiple-vote toggle panel is shown again.
            totalDeVotos.text = "Total: 0";
            multipleVoteTog.SetActive(true);

            // localScale is a Vector3 struct returned by value, so it is copied, its x is set to
            // 0, and the copy is written back; assigning localScale.x directly would not compile.
            // Only x changes, so the bar keeps its height but has zero width. The same three steps
            // repeat for all 31 bars.
            var myScale = percentBar1.rectTransform.localScale;
            myScale.x = 0; 
            percentBar1.rectTransform.localScale = myScale;
            Value1.GetComponent<TMP_Text>().text = "0 %";
            // The matching in-memory counter on ChatKillerVote is zeroed along with the table, so
            // both tallies start from 0 together.
            killerList.GetComponent<ChatKillerVote>().trapper = 0;

            var myScale2 = percentBar2.rectTransform.localScale;
            myScale2.x = 0; 
            percentBar2.rectTransform.localScale = myScale2;
            Value2.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().wraith = 0;

            var myScale3 = percentBar3.rectTransform.localScale;
            myScale3.x = 0; 
            percentBar3.rectTransform.localScale = myScale3;
            Value3.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().hillbilly = 0;

            var myScale4 = percentBar4.rectTransform.localScale;
            myScale4.x = 0; 
            percentBar4.rectTransform.localScale = myScale4;
            Value4.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().nurse = 0;

            var myScale5 = percentBar5.rectTransform.localScale;
            myScale5.x = 0; 
            percentBar5.rectTransform.localScale = myScale5;
            Value5.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().shape = 0;

            var myScale6 = percentBar6.rectTransform.localScale;
            myScale6.x = 0; 
            percentBar6.rectTransform.localScale = myScale6;
            Value6.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().hag = 0;

            var myScale7 = percentBar7.rectTransform.localScale;
            myScale7.x = 0; 
            percentBar7.rectTransform.localScale = myScale7;
            Value7.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().doctor = 0;

            var myScale8 = percentBar8.rectTransform.localScale;
            myScale8.x = 0; 
            percentBar8.rectTransform.localScale = myScale8;
            Value8.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().huntress = 0;

            var myScale9 = percentBar9.rectTransform.localScale;
            myScale9.x = 0; 
            percentBar9.rectTransform.localScale = myScale9;
            Value9.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().cannibal = 0;

            var myScale10 = percentBar10.rectTransform.localScale;
            myScale10.x = 0; 
            percentBar10.rectTransform.localScale = myScale10;
            Value10.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().nightmare = 0;

            var myScale11 = percentBar11.rectTransform.localScale;
            myScale11.x = 0; 
            percentBar11.rectTransform.localScale = myScale11;
            Value11.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().pig = 0;

            var myScale12 = percentBar12.rectTransform.localScale;
            myScale12.x = 0; 
            percentBar12.rectTransform.localScale = myScale12;
            Value12.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().clown = 0;

            var myScale13 = percentBar13.rectTransform.localScale;
            myScale13.x = 0; 
            percentBar13.rectTransform.localScale = myScale13;
            Value13.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().spirit = 0;

            var myScale14 = percentBar14.rectTransform.localScale;
            myScale14.x = 0; 
            percentBar14.rectTransform.localScale = myScale14;
            Value14.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().legion = 0;

            var myScale15 = percentBar15.rectTransform.localScale;
            myScale15.x = 0; 
            percentBar15.rectTransform.localScale = myScale15;
            Value15.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().plague = 0;

            var myScale16 = percentBar16.rectTransform.localScale;
            myScale16.x = 0; 
            percentBar16.rectTransform.localScale = myScale16;
            Value16.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().ghostface = 0;

            var myScale17 = percentBar17.rectTransform.localScale;
            myScale17.x = 0; 
            percentBar17.rectTransform.localScale = myScale17;
            Value17.GetComponent<TMP_Text>().text = "0 %";
            // The counter name is spelled demongorgon on ChatKillerVote and pairs with the seeded
            // name 'Demogorgon'.
            killerList.GetComponent<ChatKillerVote>().demongorgon = 0;

            var myScale18 = percentBar18.rectTransform.localScale;
            myScale18.x = 0; 
            percentBar18.rectTransform.localScale = myScale18;
            Value18.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().oni = 0;

            var myScale19 = percentBar19.rectTransform.localScale;
            myScale19.x = 0; 
            percentBar19.rectTransform.localScale = myScale19;
            Value19.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().deathslinger = 0;

            var myScale20 = percentBar20.rectTransform.localScale;
            myScale20.x = 0; 
            percentBar20.rectTransform.localScale = myScale20;
            Value20.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().executioner = 0;

            var myScale21 = percentBar21.rectTransform.localScale;
            myScale21.x = 0; 
            percentBar21.rectTransform.localScale = myScale21;
            Value21.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().blight = 0;

            var myScale22 = percentBar22.rectTransform.localScale;
            myScale22.x = 0; 
            percentBar22.rectTransform.localScale = myScale22;
            Value22.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().twins = 0;

            var myScale23 = percentBar23.rectTransform.localScale;
            myScale23.x = 0; 
            percentBar23.rectTransform.localScale = myScale23;
            Value23.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().trickster = 0;

            var myScale24 = percentBar24.rectTransform.localScale;
            myScale24.x = 0; 
            percentBar24.rectTransform.localScale = myScale24;
            Value24.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().nemesis = 0;

            var myScale25 = percentBar25.rectTransform.localScale;
            myScale25.x = 0; 
            percentBar25.rectTransform.localScale = myScale25;
            Value25.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().cenobite = 0;

            var myScale26 = percentBar26.rectTransform.localScale;
            myScale26.x = 0; 
            percentBar26.rectTransform.localScale = myScale26;
            Value26.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().artist = 0;

            var myScale27 = percentBar27.rectTransform.localScale;
            myScale27.x = 0; 
            percentBar27.rectTransform.localScale = myScale27;
            Value27.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().onryo = 0;

            var myScale28 = percentBar28.rectTransform.localScale;
            myScale28.x = 0; 
            percentBar28.rectTransform.localScale = myScale28;
            Value28.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().dredge = 0;

            var myScale29 = percentBar29.rectTransform.localScale;
            myScale29.x = 0; 
            percentBar29.rectTransform.localScale = myScale29;
            Value29.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().mastermind = 0;

            var myScale30 = percentBar30.rectTransform.localScale;
            myScale30.x = 0; 
            percentBar30.rectTransform.localScale = myScale30;
            Value30.GetComponent<TMP_Text>().text = "0 %";
            killerList.GetComponent<ChatKillerVote>().knight = 0;

            var myScale31 = percentBar31.rectTransform.localScale;
            myScale31.x = 0; 
            percentBar31.rectTransform.localScale = myScale31;
            Value31.GetComponent<TMP_Text>().text = "0 %";
            // The 31st counter is named adriana. It pairs with the last seeded name, 'Skull
            // Merchant', and with percentBar31 and Value31.
            killerList.GetComponent<ChatKillerVote>().adriana = 0;

        }
        
    }
}
