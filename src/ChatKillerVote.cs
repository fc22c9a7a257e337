/*
 * Runs a chat vote over 31 numbered options. Tallies and voter names are stored in a SQLite file,
 * and the results are drawn on a Unity UI. CanVote opens the database connection and starts
 * accepting votes. OnChatMessage then filters each chat line down to a number from 1 to 31, turns
 * away chatters already listed in user_voted, and hands accepted votes to UserCanVote, which
 * writes the new tally and refreshes the three leader slots. Next it raises an in-memory counter,
 * and UpdatePercentBars resizes every bar against the database total. Every query reuses the
 * shared command and reader fields, so all database work depends on CanVote having opened the
 * connection first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using System.Data;
using Mono.Data.SqliteClient;

/// <summary>
/// Awake expects scene objects named "Value (1)" through "Value (31)"; every other UI reference
/// comes from these public fields.
/// </summary>
public class ChatKillerVote : MonoBehaviour
{
    
    /// <summary>
    /// CanVote rewrites this button's child text so it always names the action the next press will
    /// perform.
    /// </summary>
    public Button startKillerVote;
    /// <summary>
    /// Hidden while voting runs and shown again when voting stops.
    /// </summary>
    public Button resetVote;
    /// <summary>
    /// Hidden each time voting starts, and no code in this class shows it again.
    /// </summary>
    public GameObject multipleVoteTog;
    /// <summary>
    /// While this is false, OnChatMessage ignores every message. CanVote also reads it to decide
    /// whether to start or stop.
    /// </summary>
    public bool canVote;

    /// <summary>
    /// First-place slot: the image, its background and its vote count are enabled or disabled
    /// together by UserCanVote.
    /// </summary>
    public RawImage imageToChangeTop1;
    public Image votosBackground1;
    public TMP_Text votesKiller1;

    /// <summary>
    /// Second-place slot, handled the same way as the first.
    /// </summary>
    public RawImage imageToChangeTop2;
    public Image votosBackground2;
    public TMP_Text votesKiller2;

    /// <summary>
    /// Third-place slot, handled the same way as the first.
    /// </summary>
    public RawImage imageToChangeTop3;
    public Image votosBackground3;
    public TMP_Text votesKiller3;

    /// <summary>
    /// Connection creates these, and the connection is closed when voting stops. Every query
    /// assigns the one command's text and overwrites the one reader field.
    /// </summary>
    IDbConnection connection;
    IDbCommand command;
    IDataReader reader;

    /// <summary>
    /// When true, UserCanVote does not write the chatter to user_voted, so the same name can vote
    /// again.
    /// </summary>
    bool multiVote;

    /// <summary>
    /// Shows the SUM of all votes stored in the database, not the sum of the in-memory counters.
    /// </summary>
    public TMP_Text totalDeVotos;

    /// <summary>
    /// Connection string used each time voting starts. The code reads and writes the killers_votes
    /// and user_voted tables in this file but never creates them.
    /// </summary>
    string dbFile = "URI=File:DBDbase.db"; 

    /// <summary>
    /// Percentage labels filled in by Awake. ValueN pairs with percentBarN and with option id N.
    /// </summary>
    private GameObject Value1;
    private GameObject Value2;
    private GameObject Value3;
    private GameObject Value4;
    private GameObject Value5;
    private GameObject Value6;
    private GameObject Value7;
    private GameObject Value8;
    private GameObject Value9;
    private GameObject Value10;
    private GameObject Value11;
    private GameObject Value12;
    private GameObject Value13;
    private GameObject Value14;
    private GameObject Value15;
    private GameObject Value16;
    private GameObject Value17;
    private GameObject Value18;
    private GameObject Value19;
    private GameObject Value20;
    private GameObject Value21;
    private GameObject Value22;
    private GameObject Value23;
    private GameObject Value24;
    private GameObject Value25;
    private GameObject Value26;
    private GameObject Value27;
    private GameObject Value28;
    private GameObject Value29;
    private GameObject Value30;
    private GameObject Value31;

    /// <summary>
    /// Each bar's x scale is set to its option's share of the total, so 1 fills the bar and 0
    /// collapses it.
    /// </summary>
    public Image percentBar1;
    public Image percentBar2;
    public Image percentBar3;
    public Image percentBar4;
    public Image percentBar5;
    public Image percentBar6;
    public Image percentBar7;
    public Image percentBar8;
    public Image percentBar9;
    public Image percentBar10;
    public Image percentBar11;
    public Image percentBar12;
    public Image percentBar13;
    public Image percentBar14;
    public Image percentBar15;
    public Image percentBar16;
    public Image percentBar17;
    public Image percentBar18;
    public Image percentBar19;
    public Image percentBar20;
    public Image percentBar21;
    public Image percentBar22;
    public Image percentBar23;
    public Image percentBar24;
    public Image percentBar25;
    public Image percentBar26;
    public Image percentBar27;
    public Image percentBar28;
    public Image percentBar29;
    public Image percentBar30;
    public Image percentBar31;


    /// <summary>
    /// In-memory vote counters, one per option id, in declaration order from id 1 to id 31, as the
    /// switch in OnChatMessage maps them. Only OnChatMessage raises them, and nothing here resets
    /// them.
    /// </summary>
    public int trapper;
    public int wraith;
    public int hillbilly;
    public int nurse;
    public int shape;
    public int hag;
    public int doctor;
    public int huntress;
    public int cannibal;
    public int nightmare;
    public int pig;
    public int clown;
    public int spirit;
    public int legion;
    public int plague;
    public int ghostface;
    public int demongorgon;
    public int oni;
    public int deathslinger;
    public int executioner;
    public int blight;
    public int twins;
    public int trickster;
    public int nemesis;
    public int cenobite;
    public int artist;
    public int onryo;
    public int dredge;
    public int mastermind;
    public int knight;
    public int adriana;

    /// <summary>
    /// Leader images indexed by option id minus one, so the array needs an entry for every id that
    /// can reach the top three.
    /// </summary>
    public Texture[] killers = new Texture[4];

    /// <summary>
    /// GameObject.Find returns only active objects, so each label must be active when Awake runs,
    /// or its field stays null.
    /// </summary>
    void Awake() 
    {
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
    }
    
    /// <summary>
    /// Builds a new connection and command each time voting starts and keeps both in fields for
    /// every later query.
    /// </summary>
    void Connection ()
    { 
        connection = new SqliteConnection(dbFile);
        command = connection.CreateCommand();
        connection.Open();
    }

    /// <summary>
    /// Bound to the start/stop button; each call switches between accepting and ignoring votes.
    /// </summary>
    public void CanVote()
    {
        if(canVote == true)
        {
            canVote = false;
            // Ends database access until the next start, which builds a new connection rather than
            // reopening this one.
            connection.Close();
            resetVote.gameObject.SetActive(true);
            startKillerVote.GetComponentInChildren<TMP_Text>().text = "START VOTING";
        }
        else
        {
            // The connection opens before canVote becomes true, so no chat message reaches the
            // database without an open connection.
            Connection();
            canVote = true;
            // The vote mode cannot be switched through the UI while a vote is running.
            multipleVoteTog.SetActive(false);
            resetVote.gameObject.SetActive(false);
            startKillerVote.GetComponentInChildren<TMP_Text>().text = "STOP VOTING";
        }

    }

    /// <summary>
    /// UserCanVote reads this on every vote, so a change takes effect from the next accepted vote.
    /// </summary>
    public void ToggleMultipleVote(bool tog){
        multiVote = tog;
    }    

    /// <summary>
    /// Called with the sender's name and the message text. For example, while voting runs, a
    /// chatter not yet in user_voted who sends "7" adds one vote to id 7 in the database and to
    /// doctor in memory, and the bars redraw.
    /// </summary>
    public void OnChatMessage(string pChatter, string pMessage)
    {
        if(canVote == true)
        {
            int vote;
            // Only whole numbers from 1 to 31 go on to the database. Other chat text never reaches
            // the database, and its chatter is not recorded as a voter.
            if(!int.TryParse(pMessage, out vote) || vote < 1 || vote > 31)
            {
                return;
            }
            // Single quotes in the name are doubled so a name containing an apostrophe stays
            // inside the SQL string literal. A null name is looked up as an empty string.
            string sqlQuery = "SELECT id, name FROM user_voted WHERE name = '" + (pChatter ?? "").Replace("'", "''") + "';";
            command.CommandText = sqlQuery;
            reader = command.ExecuteReader();

            string chatterQueryName = "";
            // Only the last matching row's name is kept, but any matching row with a non-empty
            // name marks the chatter as having voted.
            while (reader.Read()) {
                chatterQueryName = reader.GetString(1);
            }
            // In multi-vote mode names are never inserted, so this check blocks only chatters
            // recorded while single-vote mode was on. Those records persist in the database file
            // across sessions.
            if(chatterQueryName != "")
            {
                Debug.Log("Chatter: " + chatterQueryName + " já votou, não é possível votar novamente!");
            }
            else
            {
                // The database tally and leader slots are updated first; the in-memory counter and
                // bars follow.
                UserCanVote(pChatter, vote);
                Debug.Log(pChatter + " votou no ID: " + vote);
                // Only an accepted vote raises the in-memory counter that sizes its bar, under the
                // same id as its database row, so "07" counts as "7".
                switch(vote.ToString())
                {
                    case "1":
                    trapper++;
                    break;
                    case "2":
                    wraith++;
                    break;
                    case "3":
                    hillbilly++;
                    break;
                    case "4":
                    nurse++;
                    break;
                    case "5":
                    shape++;
                    break;
                    case "6":
                    hag++;
                    break;
                    case "7":
                    doctor++;
                    break;
                    case "8":
                    huntress++;
                    break;
                    case "9":
                    cannibal++;
                    break;
                    case "10":
                    nightmare++;
                    break;
                    case "11":
                    pig++;
                    break;
                    case "12":
                    clown++;
                    break;
                    case "13":
                    spirit++;
                    break;
                    case "14":
                    legion++;
                    break;
                    case "15":
                    plague++;
                    break;
                    case "16":
                    ghostface++;
                    break;
                    case "17":
                    demongorgon++;
                    break;
                    case "18":
                    oni++;
                    break;
                    case "19":
                    deathslinger++;
                    break;
                    case "20":
                    executioner++;
                    break;
                    case "21":
                    blight++;
                    break;
                    case "22":
                    twins++;
                    break;
                    case "23":
                    trickster++;
                    break;
                    case "24":
                    nemesis++;
                    break;
                    case "25":
                    cenobite++;
                    break;
                    case "26":
                    artist++;
                    break;
                    case "27":
                    onryo++;
                    break;
                    case "28":
                    dredge++;
                    break;
                    case "29":
                    mastermind++;
                    break;
                    case "30":
                    knight++;
                    break;
                    case "31":
                    adriana++;
                    break;
                }
                // Runs after the counter is raised, so the new vote shows up in both the bar and
                // the database total.
                UpdatePercentBars();
            }
        }
    }
    /// <summary>
    /// Adds one vote to option id and records the voter when only single votes are allowed.
    /// It then reloads the three leaders from the database.
    /// </summary>
    void UserCanVote(string pChatter, int id)
    {       
        //Busca na bd qnt votos o id escolhido tem e adiciona mais uns
        string sqlQuery = "SELECT id, killer, votes FROM killers_votes WHERE id = "+ id +";";
        // Uses the id already checked to be 1 to 31 by OnChatMessage, so it is inserted into the
        // SQL as a plain number.
        command.CommandText = sqlQuery;
        reader = command.ExecuteReader();
        // If no row has this id, votes stays 0 and the UPDATE below changes no row.
        int votes = 0;
        while (reader.Read()) {
            votes = reader.GetInt32(2);
        }
        // Read, add one, write back: a stored 4 becomes 5 and is written as a literal value.
        votes += 1;
        //E Substitui pelo valor adicionado
        sqlQuery = "UPDATE killers_votes SET votes = "+ votes +" WHERE id = " + id + ";";
        command.CommandText = sqlQuery;
        command.ExecuteNonQuery();

        // Records the chatter only in single-vote mode; this is the row the lookup in
        // OnChatMessage checks.
        if(!multiVote){
            votes += 1;
            //atualiza a lista dos votantes
            sqlQuery = "INSERT INTO user_voted (name) VALUES ('" + (pChatter ?? "").Replace("'", "''") + "');";
            command.CommandText = sqlQuery;
            command.ExecuteNonQuery();
        }

        /*Conta qual killer+votes tem mais votos, monstra na tela e atualiza o background 
        assim que algum conuserior for votado
        */         
        string topVotedKillerAndVotes = "SELECT id, killer, votes FROM killers_votes ORDER BY votes DESC LIMIT 1;";
        // Three queries fetch the first, second and third place by votes using offsets 0, 1 and 2.
        // The queries give rows with equal votes no fixed order, so tied options may trade slots
        // between refreshes.
        command.CommandText = topVotedKillerAndVotes;
        reader = command.ExecuteReader();
        // Stays 0 when the table has no row at this rank, which hides the slot below.
        int veryTopVotedKillerReturn = 0;
        int veryTopVotesReturn = 0;
        while (reader.Read()) {
            veryTopVotedKillerReturn = reader.GetInt32(0);
            veryTopVotesReturn = reader.GetInt32(2);
        }
        //2º Vote killer
        string topVotedKillerAndVotes2 = "SELECT id, killer, votes FROM killers_votes ORDER BY votes DESC LIMIT 1 OFFSET 1;";
        command.CommandText = topVotedKillerAndVotes2;
        reader = command.ExecuteReader();
        int topVotedKillerReturn2 = 0;
        // Stays 0 when the table has fewer than two rows.
        int topVotesReturn2 = 0;
        while (reader.Read()) {
            topVotedKillerReturn2 = reader.GetInt32(0);
            topVotesReturn2 = reader.GetInt32(2);
        }
        //3º Vote Killer
        string topVotedKillerAndVotes3 = "SELECT id, killer, votes FROM killers_votes ORDER BY votes DESC LIMIT 1 OFFSET 2;";
        command.CommandText = topVotedKillerAndVotes3;
        reader = command.ExecuteReader();
        int topVotedKillerReturn3 = 0;
        // Stays 0 when the table has fewer than three rows.
        int topVotesReturn3 = 0;
        while (reader.Read()) {
            topVotedKillerReturn3 = reader.GetInt32(0);
            topVotesReturn3 = reader.GetInt32(2);
        }

        //Faz as conferencias nos 3 IDs com mais votos para monstrar e alterar o Image de background
        if(veryTopVotesReturn > 0)
        {
            // Ids start at 1 and the texture array at 0, so id 3 shows killers[2].
            int realIndex = veryTopVotedKillerReturn - 1;

            imageToChangeTop1.enabled = true;
            imageToChangeTop1.texture = killers[realIndex];
            votosBackground1.enabled = true;
            votesKiller1.enabled = true;
            votesKiller1.text = veryTopVotesReturn.ToString();
        }
        else
        {
            // A slot with zero votes is hidden entirely, so before any vote the podium is empty
            // instead of showing a zero count.
            imageToChangeTop1.enabled = false;
            votosBackground1.enabled = false;
            votesKiller1.enabled = false;
        }

        if(topVotesReturn2 > 0)
        {
            // Same mapping as first place: id 12 would show killers[11].
            int realIndex2 = topVotedKillerReturn2 - 1;

            imageToChangeTop2.enabled = true;
            imageToChangeTop2.texture = killers[realIndex2];
            votosBackground2.enabled = true;
            votesKiller2.enabled = true;
            votesKiller2.text = topVotesReturn2.ToString();
        }
        else
        {
            // Hidden when no second option has any votes yet.
            imageToChangeTop2.enabled = false;
            votosBackground2.enabled = false;
            votesKiller2.enabled = false;
        }

        if(topVotesReturn3 > 0)
        {
            // Same mapping again for third place.
            int realIndex3 = topVotedKillerReturn3 - 1;

            imageToChangeTop3.enabled = true;
            imageToChangeTop3.texture = killers[realIndex3];
            votosBackground3.enabled = true;
            votesKiller3.enabled = true;
            votesKiller3.text = topVotesReturn3.ToString();
        }
        else
        {
            // Hidden when fewer than three options have votes.
            imageToChangeTop3.enabled = false;
            votosBackground3.enabled = false;
            votesKiller3.enabled = false;
        }
    }    

    /// <summary>
    /// Public, but it needs the command created by Connection, so it works only after voting has
    /// been started at least once. Each bar is a counter divided by the database total.
    /// </summary>
    public void UpdatePercentBars()
    {
        // The total comes from the database, which may still hold votes from earlier sessions,
        // while the counters only grow through OnChatMessage. In that case the bars add up to less
        // than a full bar. For example, 2 stored votes plus 3 new trapper votes give a total of 5,
        // a trapper bar of 0.6 and a label of 60 %.
        string sqlQuery = "SELECT SUM(votes) FROM killers_votes;";
        command.CommandText = sqlQuery;
        reader = command.ExecuteReader();
        int totalSum = 0;
        // SUM yields a single row, so this body runs once and also sets the total label.
        while (reader.Read()) {
            totalSum = reader.GetInt32(0);
            totalDeVotos.text = "Total: " + totalSum;
            Debug.Log("Total de votos: " + totalSum);
        }

        // Only x changes; the bar keeps its y and z scale. The float cast avoids integer division:
        // 3 / 8 as integers is 0, but as a float it is 0.375, which is floored to a label of 37 %.
        Vector3 scale = percentBar1.rectTransform.localScale;
        scale.x = (float)trapper / totalSum;
        percentBar1.rectTransform.localScale = scale;
        // Flooring means the labels can add up to less than 100 % even when the counters match the
        // total.
        Value1.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar2.rectTransform.localScale;
        scale.x = (float)wraith / totalSum;
        percentBar2.rectTransform.localScale = scale;
        Value2.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar3.rectTransform.localScale;
        scale.x = (float)hillbilly / totalSum;
        percentBar3.rectTransform.localScale = scale;
        Value3.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar4.rectTransform.localScale;
        scale.x = (float)nurse / totalSum;
        percentBar4.rectTransform.localScale = scale;
        Value4.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar5.rectTransform.localScale;
        scale.x = (float)shape / totalSum;
        percentBar5.rectTransform.localScale = scale;
        Value5.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar6.rectTransform.localScale;
        scale.x = (float)hag / totalSum;
        percentBar6.rectTransform.localScale = scale;
        Value6.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar7.rectTransform.localScale;
        scale.x = (float)doctor / totalSum;
        percentBar7.rectTransform.localScale = scale;
        Value7.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar8.rectTransform.localScale;
        scale.x = (float)huntress / totalSum;
        percentBar8.rectTransform.localScale = scale;
        Value8.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar9.rectTransform.localScale;
        scale.x = (float)cannibal / totalSum;
        percentBar9.rectTransform.localScale = scale;
        Value9.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar10.rectTransform.localScale;
        scale.x = (float)nightmare / totalSum;
        percentBar10.rectTransform.localScale = scale;
        Value10.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar11.rectTransform.localScale;
        scale.x = (float)pig / totalSum;
        percentBar11.rectTransform.localScale = scale;
        Value11.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar12.rectTransform.localScale;
        scale.x = (float)clown / totalSum;
        percentBar12.rectTransform.localScale = scale;
        Value12.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar13.rectTransform.localScale;
        scale.x = (float)spirit / totalSum;
        percentBar13.rectTransform.localScale = scale;
        Value13.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar14.rectTransform.localScale;
        scale.x = (float)legion / totalSum;
        percentBar14.rectTransform.localScale = scale;
        Value14.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar15.rectTransform.localScale;
        scale.x = (float)plague / totalSum;
        percentBar15.rectTransform.localScale = scale;
        Value15.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        // The same counter, bar and label pattern repeats for each id; a reordered field would put
        // a count on the wrong bar.
        scale = percentBar16.rectTransform.localScale;
        scale.x = (float)ghostface / totalSum;
        percentBar16.rectTransform.localScale = scale;
        Value16.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar17.rectTransform.localScale;
        scale.x = (float)demongorgon / totalSum;
        percentBar17.rectTransform.localScale = scale;
        Value17.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar18.rectTransform.localScale;
        scale.x = (float)oni / totalSum;
        percentBar18.rectTransform.localScale = scale;
        Value18.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar19.rectTransform.localScale;
        scale.x = (float)deathslinger / totalSum;
        percentBar19.rectTransform.localScale = scale;
        Value19.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar20.rectTransform.localScale;
        scale.x = (float)executioner / totalSum;
        percentBar20.rectTransform.localScale = scale;
        Value20.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar21.rectTransform.localScale;
        scale.x = (float)blight / totalSum;
        percentBar21.rectTransform.localScale = scale;
        Value21.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar22.rectTransform.localScale;
        scale.x = (float)twins / totalSum;
        percentBar22.rectTransform.localScale = scale;
        Value22.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar23.rectTransform.localScale;
        scale.x = (float)trickster / totalSum;
        percentBar23.rectTransform.localScale = scale;
        Value23.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar24.rectTransform.localScale;
        scale.x = (float)nemesis / totalSum;
        percentBar24.rectTransform.localScale = scale;
        Value24.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar25.rectTransform.localScale;
        scale.x = (float)cenobite / totalSum;
        percentBar25.rectTransform.localScale = scale;
        Value25.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar26.rectTransform.localScale;
        scale.x = (float)artist / totalSum;
        percentBar26.rectTransform.localScale = scale;
        Value26.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar27.rectTransform.localScale;
        scale.x = (float)onryo / totalSum;
        percentBar27.rectTransform.localScale = scale;
        Value27.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar28.rectTransform.localScale;
        scale.x = (float)dredge / totalSum;
        percentBar28.rectTransform.localScale = scale;
        Value28.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar29.rectTransform.localScale;
        scale.x = (float)mastermind / totalSum;
        percentBar29.rectTransform.localScale = scale;
        Value29.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        scale = percentBar30.rectTransform.localScale;
        scale.x = (float)knight / totalSum;
        percentBar30.rectTransform.localScale = scale;
        Value30.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";

        // The last option, id 31, completes the fixed pairing of counter, bar and label by number.
        scale = percentBar31.rectTransform.localScale;
        scale.x = (float)adriana / totalSum;
        percentBar31.rectTransform.localScale = scale;
        // Label text is the floored percentage followed by " %", as for every other option.
        Value31.GetComponent<TMP_Text>().text = Mathf.FloorToInt(scale.x * 100).ToString() + " %";
    }



}
