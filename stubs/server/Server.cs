// Stand-in for the game's server: answers the game's requests from data.xml and keeps what it is told in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public class GameServer
{
    class Player { public string Name; public int Strikes, Streak; public List<Msg> Inbox = new(); }
    class Msg { public int Id, Reward, Kind, Count; public string Sender, Text, Date; }
    class World { public int Id, Stars, Time, Votes, Plays, Highscore; public double Rate, Hard; public string Name, Creator, ScoreName, Data; }

    readonly int appVersion;
    readonly Dictionary<string, Player> players = new();
    readonly List<World> worlds = new();
    readonly List<Msg> messages = new();
    readonly List<string> reports = new();
    readonly Random random = new();
    int lastMessageId;
    HttpListener listener;

    public GameServer(string dataFile)
    {
        XElement root = XElement.Load(dataFile);
        appVersion = (int)root.Attribute("APPVERSION");
        foreach (XElement p in root.Elements("PLAYER")) players[(string)p.Attribute("ID")] = new Player { Name = (string)p.Attribute("NAME") };
        foreach (XElement w in root.Elements("WORLD"))
            worlds.Add(new World
            {
                Id = (int)w.Attribute("ID"), Name = (string)w.Attribute("NAME"), Creator = (string)w.Attribute("CREATORID"),
                Stars = (int)w.Attribute("STARS"), Time = (int)w.Attribute("TIME"), Rate = (double)w.Attribute("RATE"),
                Hard = (double)w.Attribute("HARDMODE"), Votes = (int)w.Attribute("VOTES"), Plays = (int)w.Attribute("PLAYS"),
                Highscore = (int)w.Attribute("HIGHSCORE"), ScoreName = (string)w.Attribute("SCORENAME"), Data = (string)w.Attribute("LEVELDATA")
            });
        foreach (XElement m in root.Elements("MESSAGE"))
            messages.Add(new Msg
            {
                Sender = (string)m.Attribute("SENDER"), Text = (string)m.Attribute("TEXT"), Reward = (int)m.Attribute("MITBELOHNUNG"),
                Kind = (int)m.Attribute("BELOHNUNGSART"), Count = (int)m.Attribute("BELOHNUNGANZAHL"), Date = (string)m.Attribute("DATE")
            });
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://+:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    byte[] answer = Encoding.UTF8.GetBytes(Handle(Path.GetFileNameWithoutExtension(ctx.Request.Url.AbsolutePath), HttpUtility.ParseQueryString(body)));
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(answer);
                }
                catch (Exception e) { Console.WriteLine(e.Message); ctx.Response.StatusCode = 500; }
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Close(); }

    Player P(string id) { if (!players.TryGetValue(id, out Player p)) players[id] = p = new Player(); return p; }

    string NameOf(string id) { return players.TryGetValue(id, out Player p) ? p.Name : null; }

    static XElement X(string name, object value) { return new XElement(name, Convert.ToString(value, CultureInfo.InvariantCulture)); }

    static XElement R(string word, object[] callback = null, params object[] data) { return new XElement("DATA", new XElement("CALLBACK", X("MESSAGE", word), callback), data); }

    XElement Item(World w, bool ranking)
    {
        return new XElement("ITEM", X("WORLDID", w.Id), X("NAME", w.Name), ranking ? new[] { X("SCORE", w.Highscore), X("SCORENAME", w.ScoreName),
            X("RATE", Math.Round(w.Rate, 2)), X("TOTALGESPIELT", w.Plays), X("CREATOR", NameOf(w.Creator)), X("HARDMODE", Math.Round(w.Hard, 2)) } : null);
    }

    string Handle(string route, System.Collections.Specialized.NameValueCollection form)
    {
        Aes aes = Aes.Create();
        aes.Key = Convert.FromBase64String(form["AESKey"]);
        aes.IV = Convert.FromBase64String(form["AESIv"]);
        Func<string, string> f = k => form[k] == null ? null : Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(form[k]), aes.IV));
        string uid = f("userid") ?? "";
        Player p = P(uid);
        bool old = !int.TryParse(f("appVersion"), out int version) || version < appVersion;
        int.TryParse(f("worldID"), out int wid);
        World world = worlds.FirstOrDefault(w => w.Id == wid);
        XElement answer = Answer(route, f, uid, p, old, world);
        foreach (XElement e in answer.Descendants().Where(e => !e.HasElements && e.Parent != answer))
            e.Value = Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(e.Value), aes.IV));
        return answer.ToString(SaveOptions.DisableFormatting);
    }

    XElement Answer(string route, Func<string, string> f, string uid, Player p, bool old, World world)
    {
        switch (route)
        {
            case "checkForRegister":
                if (p.Strikes >= 3) return R("ACCOUNTBANN");
                return R("OK", p.Name == null ? new[] { X("PLAYERMESSAGE", "NOPLAYER") } : new[] { X("PLAYERMESSAGE", "PLAYERFOUND"), X("NAME", p.Name) });
            case "register":
                if (p.Strikes >= 3) return R("ACCOUNTBANN");
                goto case "rename";
            case "rename":
                string name = f("name");
                if (players.Values.Any(o => o != p && string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase))) return R("USED");
                if (p.Name == null)
                    foreach (Msg m in messages)
                        p.Inbox.Add(new Msg { Id = ++lastMessageId, Sender = m.Sender, Text = m.Text, Reward = m.Reward, Kind = m.Kind, Count = m.Count, Date = m.Date });
                p.Name = name;
                return R("OK");
            case "loadMessages":
                return R("OK", null, new XElement("MYMESSAGES", p.Inbox.Select(m => new XElement("ITEM", X("ID", m.Id), X("SENDERID", m.Sender), X("NACHRICHT", m.Text),
                    X("MITBELOHNUNG", m.Reward), X("BELOHNUNGSART", m.Kind), X("BELOHNUNGANZAHL", m.Count), X("SENDDATE", m.Date)))));
            case "deleteMessage":
                string id = f("messageID");
                return R(p.Inbox.RemoveAll(m => m.Id.ToString() == id) > 0 ? "OK" : "DONTEXIST");
            case "myLevels":
                return R("OK", null, new XElement("MYLEVEL", worlds.Where(w => w.Creator == uid).Select(w => Item(w, false))));
            case "rankings":
                if (old) return R("AKKAPP");
                return R("OK", null, new XElement("BESTRATE", worlds.OrderByDescending(w => w.Rate).Take(10).Select(w => Item(w, true))),
                    new XElement("BESTHARDMODE", worlds.OrderByDescending(w => w.Hard).Take(10).Select(w => Item(w, true))),
                    new XElement("BESTTOTALGESPIELT", worlds.OrderByDescending(w => w.Plays).Take(10).Select(w => Item(w, true))));
            case "report":
                if (old) return R("AKKAPP");
                if (world == null) return R("NOWORLD");
                reports.Add(world.Id + " " + uid + ": " + f("text"));
                Console.WriteLine("report " + reports.Last());
                return R("OK");
            case "vote":
                if (world == null) return R("NOWORLD");
                world.Plays++;
                if (f("votecount") == "1")
                {
                    world.Rate = (world.Rate * world.Votes + double.Parse(f("rate"), CultureInfo.InvariantCulture)) / (world.Votes + 1);
                    world.Hard = (world.Hard * world.Votes + double.Parse(f("hardmode"), CultureInfo.InvariantCulture)) / (world.Votes + 1);
                    world.Votes++;
                }
                int score = int.Parse(f("score"));
                if (score > world.Highscore)
                {
                    world.Highscore = score;
                    world.ScoreName = p.Name ?? uid;
                }
                return R("OK");
            case "survival":
                int count = int.Parse(f("levelcount"));
                p.Streak = Math.Max(p.Streak, count);
                return R("OK", new[] { X("POSITION", 1 + players.Values.Count(o => o.Streak > count)) });
            case "cheat":
                p.Strikes++;
                return R("OK");
            case "findRandom":
                p.Inbox.Add(new Msg { Id = ++lastMessageId, Sender = "SERVER", Text = "A RANDOM BOX!", Reward = 1, Kind = 99, Count = 1, Date = DateTime.Now.ToString("yyyy-MM-dd") });
                return R("OK");
            case "loadWorld":
                if (old) return R("AKKAPP");
                if (f("worldID") == "0" && worlds.Count > 0) world = worlds[random.Next(worlds.Count)];
                if (world == null) return R("NOWORLD");
                return R("OK", null, new XElement("WORLD", X("WORLDID", world.Id), X("NAME", world.Name), X("CREATOR", NameOf(world.Creator)), X("STARS", world.Stars),
                    X("TIME", world.Time), X("HIGHSCORE", world.Highscore), X("SCORENAME", world.ScoreName), X("LEVELDATA", world.Data)));
        }
        return R("DBERROR");
    }
}

class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8787;
        new GameServer(Path.Combine(AppContext.BaseDirectory, "data.xml")).Start(port);
        Console.WriteLine("server stand-in listening on port " + port);
        Thread.Sleep(Timeout.Infinite);
    }
}
