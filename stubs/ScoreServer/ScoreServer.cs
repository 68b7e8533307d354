// A plain stand-in for the game's leaderboard server, which can't be had: it answers the two calls
// the game makes (score.jsp records a score, GetDC lists a page of the board) from rows kept in
// memory, built from what was sent. Not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

public sealed class ScoreServer : IDisposable
{
    public const int PageSize = 30;

    sealed class Row
    {
        public int id, score;
        public string game, name, email, mark;
    }

    readonly List<Row> rows = new List<Row>();
    readonly HttpListener listener = new HttpListener();

    /// <summary>Listens on the prefix, e.g. http://127.0.0.1:8089/sc/, until disposed.</summary>
    public ScoreServer(string prefix)
    {
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        string prefix = "http://127.0.0.1:" + port + "/sc/";
        using (new ScoreServer(prefix))
        {
            Console.WriteLine("score server stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }

    void Listen()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            int status = 200;
            string body;
            lock (rows)
                body = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString, ref status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = status == 200 && body.StartsWith("<") ? "text/xml; charset=utf-8" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(string path, System.Collections.Specialized.NameValueCollection query, ref int status)
    {
        string game = query["game_id"] ?? "";
        int number;
        if (path.EndsWith("/score.jsp"))
        {
            if (!int.TryParse(query["score"], out number) || string.IsNullOrEmpty(query["mark"])) { status = 400; return "score and mark are needed"; }
            Row row = rows.FirstOrDefault(r => r.game == game && r.mark == query["mark"]);
            if (row == null) rows.Add(row = new Row { id = rows.Count + 1, game = game, mark = query["mark"], score = number });
            row.score = Math.Max(row.score, number);
            row.name = query["name"] ?? "";
            row.email = query["email"] ?? "";
            return "ok";
        }
        if (path.EndsWith("/GetDC"))
        {
            int page = int.TryParse(query["page"], out number) && number > 0 ? number : 1;
            List<Row> board = rows.Where(r => r.game == game).OrderByDescending(r => r.score).ThenBy(r => r.id).ToList();
            return new XElement("scores", new XAttribute("count", board.Count),
                board.Skip((page - 1) * PageSize).Take(PageSize).Select((r, i) => new XElement("player",
                    new XElement("id", r.id), new XElement("name", r.name), new XElement("score", r.score),
                    new XElement("email", r.email), new XElement("mark", r.mark), new XElement("pos", (page - 1) * PageSize + i + 1)))).ToString();
        }
        status = 404;
        return "not found";
    }

    public void Dispose() { listener.Close(); }
}
