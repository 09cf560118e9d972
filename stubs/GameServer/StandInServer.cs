// Stands in for the game's web server (its PHP scripts and download folders) and for the outside web
// APIs the game calls (Strava, intervals.icu): a plain HttpListener on 127.0.0.1, started in-process
// by the player and by tests. The engine's host map turns "https://host/path?q" into
// BaseUrl + "host/path?q", so requests are routed on host + path. Every reply is computed from the
// data folder (GameData), and what is posted is stored there.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// The constructor builds a GameData over the work folder and maps script file names to its
    /// handlers. It then binds an HttpListener on a loopback port read from a briefly opened
    /// TcpListener, closing and retrying after a failed start while attempt is below 5. A
    /// background thread accepts requests and queues each one to the thread pool. Serve parses each
    /// request and routes it inside a lock on data, so only one handler runs at a time. An
    /// exception becomes a 500 text reply, and an unmatched path gets a 404. Dispose closes the
    /// listener, which ends the accept loop.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        HttpListener listener;
        readonly GameData data;
        readonly Dictionary<string, Func<Request, Reply>> scripts;

        public string BaseUrl { get; private set; }

        /// <summary>Copies the seed data into workDir (if empty), binds 127.0.0.1 on a free port, starts serving.</summary>
        public StandInServer(string workDir)
        {
            data = new GameData(workDir);
            scripts = new Dictionary<string, Func<Request, Reply>>
            {
                // Data_Obvatro.PHP_* names
                ["ChargementDataCompte_v1.3.0.php"] = data.Account,
                ["MAJOptions_v1.3.0.php"] = data.SaveOptions,
                ["MAJCP_v1.3.0.php"] = data.SaveCp,
                ["MAJRACETRAINING_v1.3.0.php"] = r => data.CountRace("MAJRACETRAINING", r),
                ["MAJRACE_CAREER_v1.3.0.php"] = r => data.CountRace("MAJRACE_CAREER", r),
                ["MAJRACE_END_TRAINING_v1.3.0.php"] = r => data.CountRace("MAJRACE_END_TRAINING", r),
                ["ChargementAllRaces_1.3.0.php"] = data.CareerRaces,
                ["ChargementCareerRace_v1.3.0.php"] = data.CareerRace,
                ["ChargementInfoRace_v1.3.0.php"] = data.CareerStage,
                ["ChargementCountStep_v1.3.0.php"] = data.CountSteps,
                ["ChargementDifficulte_v1.3.0.php"] = data.Difficulty,
                ["ChargementTeamsBots_v1.3.0.php"] = data.Teams,
                ["ChargementCareerBots_v1.3.0.php"] = data.Bots,
                ["ChargementData_Race_v1.3.0.php"] = r => data.OfRace(r, c => c.Climbs()),
                ["ChargementData_Race_Ballons_v1.3.0.php"] = r => data.OfRace(r, c => c.Ballons()),
                ["ChargementToken_Intervals_v1.3.0.php"] = data.IntervalsToken,
                ["get_tokens.php"] = data.GetTokens,
                ["update_tokens.php"] = data.UpdateTokens,
                // names written literally in the game's code
                ["CheckRaces_MT.php"] = data.CheckRacesMT,
                ["CheckRaces.php"] = r => data.Versions("Routes"),
                ["ChargementClimbs.php"] = r => data.Versions("Climbs"),
                ["Chargement_Token.php"] = data.StravaTokenOfLogin,
                ["Recup_ID.php"] = data.StravaClient,
            };
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = "http://127.0.0.1:" + port + "/";
                listener = new HttpListener();
                listener.Prefixes.Add(BaseUrl);
                try { listener.Start(); break; }
                catch (HttpListenerException) when (attempt < 5) { listener.Close(); }
            }
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
        }

        /// <summary>For tests only: gives an account a subscription date.</summary>
        public void SetSubscription(string login, string date)
        {
            lock (data) data.SetSubscription(login, date);
        }

        public void Dispose()
        {
            try { listener.Close(); } catch (ObjectDisposedException) { }
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }   // closed
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            Reply reply;
            try
            {
                var req = Request.Read(ctx.Request);
                lock (data) reply = Route(req);
            }
            catch (Exception e) { reply = Reply.Text("server error: " + e.Message, 500); }
            try
            {
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.Type;
                ctx.Response.ContentLength64 = reply.Body.Length;
                ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }   // the client went away
        }

        Reply Route(Request r)
        {
            Match m;
            if ((m = Regex.Match(r.Path, @"^downloads\.example/DC_PHP/Download/(Races_MT|Races|Climbs)/(\d+)\.(xml|zip|raw)$")).Success)
                return data.Download(m.Groups[1].Value, int.Parse(m.Groups[2].Value), m.Groups[3].Value);
            if ((m = Regex.Match(r.Path, @"^game-server\.example/php/parcours/(\d+)\.xml$")).Success)   // CareerUtils.DownloadRaceXML
                return data.Download("Races_MT", int.Parse(m.Groups[1].Value), "xml");
            if ((m = Regex.Match(r.Path, @"^game-server\.example/php/Download/Career/(\d+)\.png$")).Success)   // Data_Obvatro.url_imgcareeer
                return data.CareerImage(int.Parse(m.Groups[1].Value));
            if ((m = Regex.Match(r.Path, @"^game-server\.example/php/([^/]+\.php)$")).Success && scripts.TryGetValue(m.Groups[1].Value, out var script))
                return script(r);
            switch (r.Path)
            {
                case "game-server.example/php/LogErrors/xmlCredentials.json": return data.LogCredentials(r);
                case "game-server.example/php/LogErrors/Send_logs_Errors.php": return data.ReceiveLog(r);
                case "www.strava.com/api/v3/oauth/token": return data.StravaRefresh(r);
                case "www.strava.com/api/v3/uploads": return data.StravaUpload(r);
                case "intervals.icu/api/v1/athlete/0/events": return data.IntervalsEvents(r);
            }
            return Reply.Text("not found: " + r.Path, 404);
        }
    }
}
