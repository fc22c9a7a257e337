// A small stand-in for Twitch's chat server, which can't be reached here; not Twitch's server. It
// listens on the loopback address, port 6697, over TLS with a self-signed certificate for localhost
// that it makes at start and writes as PEM to the file that SSL_CERT_FILE names, so that processes
// started with that variable trust it. It takes PASS (any), NICK, JOIN, PRIVMSG and PING, relays
// each PRIVMSG to the channel's other clients, the lines of one read together, and sends each
// logged-in client a PING every 300 seconds, or as many as the first argument gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// One client of the server: its nick, the channels it joined and its TLS stream.
/// </summary>
class ChatClient
{
    public string nick = "";
    public readonly HashSet<string> channels = new HashSet<string>();
    public SslStream stream;
    readonly StringBuilder outbox = new StringBuilder();

    /// <summary>
    /// Queues one line for the next Flush.
    /// </summary>
    public void Send(string line)
    {
        lock (this)
        {
            outbox.Append(line + "\r\n");
        }
    }

    /// <summary>
    /// Sends the queued lines in one write; a client that has gone is left to its own reader to
    /// remove.
    /// </summary>
    public void Flush()
    {
        lock (this)
        {
            if (outbox.Length == 0)
            {
                return;
            }
            try
            {
                stream.Write(Encoding.UTF8.GetBytes(outbox.ToString()));
                outbox.Clear();
            }
            catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException)
            {
            }
        }
    }
}

static class Program
{
    static readonly List<ChatClient> clients = new List<ChatClient>();
    static X509Certificate2 certificate;
    static int pingSeconds = 300;

    static async Task Main(string[] args)
    {
        if (args.Length > 0)
        {
            pingSeconds = int.Parse(args[0]);
        }
        var certificateFile = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
        if (string.IsNullOrEmpty(certificateFile))
        {
            Console.Error.WriteLine("Set SSL_CERT_FILE to the file that the certificate is written to.");
            Environment.Exit(1);
        }
        var request = new CertificateRequest("CN=localhost", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        File.WriteAllText(certificateFile, certificate.ExportCertificatePem());

        var listener = new TcpListener(IPAddress.Loopback, 6697);
        listener.Start();
        Console.WriteLine("Chat server listening on localhost:6697");
        while (true)
        {
            _ = Serve(await listener.AcceptTcpClientAsync());
        }
    }

    static async Task Serve(TcpClient tcp)
    {
        var client = new ChatClient { stream = new SslStream(tcp.GetStream()) };
        try
        {
            await client.stream.AuthenticateAsServerAsync(certificate);
            lock (clients)
            {
                clients.Add(client);
            }
            var decoder = Encoding.UTF8.GetDecoder();
            var bytes = new byte[4096];
            var chars = new char[4096];
            var pending = "";
            int count;
            while ((count = await client.stream.ReadAsync(bytes)) > 0)
            {
                var lines = (pending + new string(chars, 0, decoder.GetChars(bytes, 0, count, chars, 0))).Split('\n');
                pending = lines[^1];
                foreach (var line in lines[..^1])
                {
                    Take(client, line.TrimEnd('\r'));
                }
                FlushAll();
            }
        }
        catch (Exception exception) when (exception is IOException || exception is AuthenticationException)
        {
        }
        lock (clients)
        {
            clients.Remove(client);
        }
        tcp.Close();
    }

    /// <summary>
    /// Sends every client's queued lines.
    /// </summary>
    static void FlushAll()
    {
        lock (clients)
        {
            clients.ForEach(other => other.Flush());
        }
    }

    /// <summary>
    /// Sends the client a PING every pingSeconds from its login while it stays connected.
    /// </summary>
    static async Task KeepAlive(ChatClient client)
    {
        while (true)
        {
            await Task.Delay(pingSeconds * 1000);
            lock (clients)
            {
                if (!clients.Contains(client))
                {
                    return;
                }
            }
            client.Send("PING :tmi.twitch.tv");
            client.Flush();
        }
    }

    /// <summary>
    /// Takes one line from a client; every line but the password is printed.
    /// </summary>
    static void Take(ChatClient client, string line)
    {
        var words = line.Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : "";
        if (words[0] != "PASS")
        {
            Console.WriteLine(client.nick + ": " + line);
        }
        switch (words[0])
        {
            case "NICK":
                client.nick = argument.ToLower();
                client.Send(":tmi.twitch.tv 001 " + client.nick + " :Welcome, GLHF!");
                _ = KeepAlive(client);
                break;
            case "JOIN":
                client.channels.Add(argument.ToLower());
                break;
            case "PING":
                client.Send(":tmi.twitch.tv PONG tmi.twitch.tv :" + argument);
                break;
            case "PRIVMSG":
                var channel = argument.Split(' ')[0].ToLower();
                var text = argument.Substring(argument.IndexOf(':') + 1);
                List<ChatClient> listeners;
                lock (clients)
                {
                    listeners = clients.Where(other => other != client && other.channels.Contains(channel)).ToList();
                }
                foreach (var listener in listeners)
                {
                    listener.Send(":" + client.nick + "!" + client.nick + "@" + client.nick + ".tmi.twitch.tv PRIVMSG " + channel + " :" + text);
                }
                break;
        }
    }
}
