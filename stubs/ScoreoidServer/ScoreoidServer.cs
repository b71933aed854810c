// Replaces the online score service that the game's LeaderboardManager talks to through ScoreoidManager: a small
// HTTP server on 127.0.0.1 that keeps players and scores in memory. POST form fields in, XML out.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public class ScoreoidServer
{
    private class Score
    {
        public string username;
        public int score;
        public string difficulty;
        public DateTime created;
    }

    private readonly HttpListener listener = new HttpListener();
    private readonly HashSet<string> players = new HashSet<string>();
    private readonly List<Score> scores = new List<Score>();

    public ScoreoidServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8080;
        ScoreoidServer server = new ScoreoidServer(port);
        server.Start();
        Console.WriteLine("Score server on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }

            NameValueCollection form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
            string method = context.Request.Url.AbsolutePath.Trim('/');
            XElement reply;
            lock (scores)
            {
                reply = Answer(method, form);
            }
            if (reply == null)
            {
                context.Response.StatusCode = 404;
                reply = new XElement("error", "Unknown method " + method);
            }
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private XElement Answer(string method, NameValueCollection form)
    {
        switch (method)
        {
            case "createPlayer":
                if (string.IsNullOrEmpty(form["username"]))
                    return new XElement("error", "A username is needed");
                if (!players.Add(form["username"]))
                    return new XElement("error", "The player " + form["username"] + " already exists");
                return new XElement("success", "The player has been created");
            case "createScore":
                int value;
                if (string.IsNullOrEmpty(form["username"]) || !int.TryParse(form["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    return new XElement("error", "A username and a score are needed");
                scores.Add(new Score { username = form["username"], score = value, difficulty = form["difficulty"] ?? "0", created = DateTime.Now });
                return new XElement("success", "The score has been saved");
            case "getBestScores":
                IEnumerable<Score> found = scores.Where(s => s.difficulty == (form["difficulty"] ?? "0"));
                found = form["order"] == "asc" ? found.OrderBy(s => s.score) : found.OrderByDescending(s => s.score);
                return new XElement("scores", found.Select(s => new XElement("player", new XAttribute("username", s.username),
                    new XElement("score",
                        new XAttribute("score", s.score.ToString(CultureInfo.InvariantCulture)),
                        new XAttribute("created", s.created.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)),
                        new XAttribute("difficulty", s.difficulty)))));
            default:
                return null;
        }
    }
}
