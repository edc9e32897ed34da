// Stand-in for the game's clan/profile server: keeps users, teams, gifts, scores and Facebook links in memory and answers each path NetworkManager posts to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ClanServer
{
    public class Server
    {
        const int MaxMembers = 50;     // GUI_ClanManager.CanJoinTeam: total_members (owner not counted) >= 50 is full
        const int MaxHelps = 5;        // GUI_ClanGift.MaxReceiveGift
        const string FbTokenPrefix = "local-fb-token-";   // the Facebook stand-in's token: prefix + fb user id

        class User
        {
            public string id, device_id, device_os, fullname, onesignal_user_id, icon, country = "", fb_user_id = "";
            public int max_level, helped;
            public Team team;
            public SortedDictionary<int, int[]> scores = new SortedDictionary<int, int[]>();   // level -> {star, score}
        }

        class Team
        {
            public string id, name, icon, country;
            public int required_level;
            public User owner;
            public List<User> members = new List<User>();   // not the owner
            public List<DateTime> helps = new List<DateTime>();
        }

        class Gift
        {
            public string id, gift_type = "life";
            public Team team;
            public User ask_user;
            public List<User> help_users = new List<User>(), used_helps = new List<User>();
        }

        class Failure : Exception
        {
            public int status;
            public Failure(int status, string message) : base(message) { this.status = status; }
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly object gate = new object();
        readonly Dictionary<string, Func<JsonElement, JsonObject>> routes;
        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly List<Team> teams = new List<Team>();
        readonly List<Gift> gifts = new List<Gift>();
        public readonly List<string> feedbacks = new List<string>(), analytics = new List<string>(), events = new List<string>();
        int nextId;
        WebApplication app;

        public Server()
        {
            routes = new Dictionary<string, Func<JsonElement, JsonObject>>
            {
                { "/clans/teamuser/create/", CreateUser },
                { "/clans/teamuser/get/", GetUser },
                { "/clans/teamuser/update/", UpdateUser },
                { "/clans/team/list/", ListTeams },
                { "/clans/team/join/", JoinTeam },
                { "/clans/team/leave/", LeaveTeam },
                { "/clans/team/create/", CreateTeam },
                { "/clans/team/delete/", DeleteTeam },
                { "/clans/team/members/", Members },
                { "/clans/facebook/connect/", Connect },
                { "/clans/facebook/logout/", LogOut },
                { "/clans/facebook/invite_list/", InviteList },
                { "/clans/user/sync/", Connect },
                { "/clans/leaderboard/topuser/", TopUsers },
                { "/clans/leaderboard/topteam/", TopTeams },
                { "/clans/leaderboard/myfriends/", MyFriends },
                { "/clans/activity/ask_gift/", AskGift },
                { "/clans/activity/my_team_gift_list/", TeamGifts },
                { "/clans/activity/my_help_gift_list/", MyGifts },
                { "/clans/activity/help_gift/", HelpGift },
                { "/clans/activity/mark_received_gift/", ReceiveGift },
                { "/clans/highscore/level_friends/", LevelFriends },
                { "/users/feedback/", r => Store(feedbacks, r) },
                { "/detect/analytics/", r => Store(analytics, r) },
                { "/detect/event/", r => Store(events, r) },
            };
        }

        public int Start(int port)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.Run(Answer);
            app.StartAsync().GetAwaiter().GetResult();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new Uri(address).Port;
        }

        public void Stop()
        {
            if (app == null) return;
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
            app = null;
        }

        public void WaitForShutdown()
        {
            app.WaitForShutdown();
        }

        async Task Answer(HttpContext context)
        {
            string path = "/" + string.Join("/", context.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries)) + "/";
            string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            int code = 200;
            string reply;
            Func<JsonElement, JsonObject> route;
            if (!routes.TryGetValue(path, out route) || context.Request.Method != "POST")
            {
                code = 404;
                reply = Fail(404, "Not found: " + context.Request.Method + " " + path).ToJsonString(Options);
            }
            else
            {
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body))
                    {
                        if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new JsonException("not an object");
                        JsonObject result;
                        lock (gate)
                        {
                            try { result = route(doc.RootElement); }
                            catch (Failure f) { result = Fail(f.status, f.Message); }
                        }
                        reply = result.ToJsonString(Options);
                    }
                }
                catch (JsonException e)
                {
                    code = 400;
                    reply = Fail(400, "Bad JSON: " + e.Message).ToJsonString(Options);
                }
            }
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(reply);
        }

        // ---- requests ----

        static string Str(JsonElement r, string key)
        {
            JsonElement v;
            if (!r.TryGetProperty(key, out v)) return "";
            if (v.ValueKind == JsonValueKind.String) return v.GetString();
            if (v.ValueKind == JsonValueKind.Number) return v.GetRawText();
            return "";
        }

        static int Int(JsonElement r, string key)
        {
            JsonElement v;
            int n;
            if (!r.TryGetProperty(key, out v)) return 0;
            if (v.ValueKind == JsonValueKind.Number) return (int)v.GetDouble();
            return v.ValueKind == JsonValueKind.String && int.TryParse(v.GetString(), out n) ? n : 0;
        }

        User FindUser(JsonElement r, string key = "teamuser_id")
        {
            User user;
            if (!users.TryGetValue(Str(r, key), out user)) throw new Failure(404, "User not found!");
            return user;
        }

        User NewUser(string device_id, string device_os, string fullname, string onesignal_user_id, string icon, string country)
        {
            var user = new User
            {
                id = (++nextId).ToString(), device_id = device_id, device_os = device_os, fullname = fullname,
                onesignal_user_id = onesignal_user_id, icon = icon, country = country
            };
            users[user.id] = user;
            return user;
        }

        // Users linked to Facebook other than this one; the client sends no friend ids, so every linked user counts as a friend.
        List<User> Friends(User user)
        {
            if (user.fb_user_id == "") return new List<User>();
            return users.Values.Where(u => u != user && u.fb_user_id != "").ToList();
        }

        static int Score(User user, int level)
        {
            int[] s;
            return user.scores.TryGetValue(level, out s) ? s[1] : 0;
        }

        static int TeamScore(Team team)
        {
            return team.owner.max_level + team.members.Sum(m => m.max_level);
        }

        // Local (is_global 0) is the caller's region; loopback callers have none, so local means country "".
        static bool InRegion(string country, int is_global)
        {
            return is_global != 0 || string.IsNullOrEmpty(country);
        }

        void RemoveTeam(Team team)
        {
            team.owner.team = null;
            foreach (User m in team.members) m.team = null;
            teams.Remove(team);
            gifts.RemoveAll(g => g.team == team);
        }

        Gift FindGift(JsonElement r)
        {
            string id = Str(r, "gift_request_id");
            Gift gift = gifts.FirstOrDefault(g => g.id == id);
            if (gift == null) throw new Failure(404, "Gift request not found!");
            return gift;
        }

        // ---- handlers ----

        JsonObject CreateUser(JsonElement r)
        {
            string fullname = Str(r, "fullname").Trim();
            if (fullname == "") throw new Failure(400, "Please input your name!");
            User user = NewUser(Str(r, "device_id"), Str(r, "device_os"), fullname, Str(r, "onesignal_user_id"), Str(r, "icon"), Str(r, "country_name"));
            return Ok("teamuser", UserJson(user), "team_info", TeamJson(null));
        }

        JsonObject GetUser(JsonElement r)
        {
            User user = FindUser(r);
            return Ok("teamuser", UserJson(user), "team_info", TeamJson(user.team));
        }

        JsonObject UpdateUser(JsonElement r)
        {
            User user = FindUser(r);
            user.max_level = Int(r, "max_level");
            user.helped = Int(r, "helped");
            return Ok();
        }

        JsonObject ListTeams(JsonElement r)
        {
            string key = Str(r, "search_key").Trim();
            int is_global = Int(r, "is_global");
            var list = teams.Where(t => InRegion(t.country, is_global) && t.name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
            return Ok("teams", Items(list.Select(TeamJson)));
        }

        JsonObject JoinTeam(JsonElement r)
        {
            User user = FindUser(r);
            string team_id = Str(r, "team_id");
            Team team = teams.FirstOrDefault(t => t.id == team_id);
            if (team == null) throw new Failure(404, "Team not found!");
            if (user.team != null) throw new Failure(400, "You must leave your team before join new team.");
            if (team.members.Count >= MaxMembers) throw new Failure(400, "Team is full!");
            team.members.Add(user);
            user.team = team;
            return Ok("team_info", TeamJson(team));
        }

        JsonObject LeaveTeam(JsonElement r)
        {
            User user = FindUser(r);
            if (user.team == null || user.team.id != Str(r, "team_id")) throw new Failure(400, "You are not in this team!");
            if (user.team.owner == user) RemoveTeam(user.team);
            else
            {
                user.team.members.Remove(user);
                user.team = null;
            }
            return Ok();
        }

        JsonObject CreateTeam(JsonElement r)
        {
            User user = FindUser(r);
            string name = Str(r, "team_name").Trim();
            if (user.team != null) throw new Failure(400, "You must leave your team before create new team.");
            if (name == "") throw new Failure(400, "Please input Team Name!");
            if (teams.Any(t => string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase))) throw new Failure(400, "Team name already exists!");
            string country = Str(r, "country_name");
            var team = new Team
            {
                id = (++nextId).ToString(), name = name, icon = Str(r, "icon"), required_level = Math.Max(0, Int(r, "required_level")),
                country = country != "" ? country : user.country, owner = user
            };
            teams.Add(team);
            user.team = team;
            return Ok("team_info", TeamJson(team));
        }

        JsonObject DeleteTeam(JsonElement r)
        {
            User user = FindUser(r);
            if (user.team == null) throw new Failure(400, "You are not in a team!");
            if (user.team.owner != user) throw new Failure(400, "Only the team owner can delete the team!");
            RemoveTeam(user.team);
            return Ok();
        }

        JsonObject Members(JsonElement r)
        {
            User user = FindUser(r);
            if (user.team == null) throw new Failure(400, "You are not in a team!");
            return Ok("team_info", TeamJson(user.team));
        }

        // connect/ and sync/: stores the sent highscores (best per level); a token links the Facebook account, and if
        // another user already holds that account, that user is the one answered (and given the scores).
        JsonObject Connect(JsonElement r)
        {
            User user = FindUser(r);
            string token = Str(r, "fb_token");
            if (token != "")
            {
                string fb_id = token.StartsWith(FbTokenPrefix) ? token.Substring(FbTokenPrefix.Length) : token;
                User holder = users.Values.FirstOrDefault(u => u.fb_user_id == fb_id);
                if (holder != null) user = holder;
                else user.fb_user_id = fb_id;
            }
            JsonElement highscores;
            if (r.TryGetProperty("highscores", out highscores) && highscores.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement h in highscores.EnumerateArray())
                {
                    if (h.ValueKind != JsonValueKind.Object) continue;
                    int level = Int(h, "level"), star = Int(h, "star"), score = Int(h, "score");
                    if (level < 1 || (star <= 0 && score <= 0)) continue;
                    int[] s;
                    if (!user.scores.TryGetValue(level, out s)) user.scores[level] = s = new int[2];
                    s[0] = Math.Max(s[0], star);
                    s[1] = Math.Max(s[1], score);
                }
            }
            int played = user.scores.Count == 0 ? 0 : user.scores.Keys.Last();
            user.max_level = Math.Max(user.max_level, played);
            // my_scores is indexed by the client as level i + 1, so it runs 1..last played level without gaps.
            List<User> friends = Friends(user);
            var my_scores = new JsonArray();
            var map_scores = new JsonArray();
            for (int level = 1; level <= played; level++)
            {
                int[] s;
                user.scores.TryGetValue(level, out s);
                my_scores.Add(LevelScoreJson(level, s == null ? 0 : s[0], s == null ? 0 : s[1]));
                User best = friends.Concat(new[] { user }).Where(u => u.scores.ContainsKey(level)).OrderByDescending(u => Score(u, level)).FirstOrDefault();
                int[] b = best == null ? new int[2] : best.scores[level];
                map_scores.Add(new JsonObject { ["level_score"] = LevelScoreJson(level, b[0], b[1]), ["best_user"] = UserJson(best) });
            }
            return Ok("friends", Items(friends.Select(UserJson)), "my_scores", my_scores, "map_scores", map_scores, "teamuser", UserJson(user));
        }

        // The device leaves the Facebook account (which keeps its link and scores) and gets a fresh user.
        JsonObject LogOut(JsonElement r)
        {
            User old = FindUser(r);
            User user = NewUser(Str(r, "device_id"), Str(r, "device_os"), old.fullname, Str(r, "onesignal_user_id"), old.icon, old.country);
            return Ok("teamuser", UserJson(user), "team_info", TeamJson(null));
        }

        JsonObject InviteList(JsonElement r)
        {
            var friends = Friends(FindUser(r)).Select(u => (JsonNode)new JsonObject
            {
                ["id"] = u.fb_user_id, ["name"] = u.fullname, ["picture"] = "http://graph.facebook.com/" + u.fb_user_id + "/picture?type=square"
            });
            return Ok("friends", Items(friends));
        }

        JsonObject TopUsers(JsonElement r)
        {
            int is_global = Int(r, "is_global");
            var list = users.Values.Where(u => InRegion(u.country, is_global));
            return Ok("user_leaderboard", Items(list.OrderByDescending(u => u.max_level).ThenByDescending(u => u.helped).Select(LBUserJson)));
        }

        JsonObject TopTeams(JsonElement r)
        {
            int is_global = Int(r, "is_global");
            var list = teams.Where(t => InRegion(t.country, is_global));
            return Ok("teams", Items(list.OrderByDescending(TeamScore).Select(TeamJson)));
        }

        JsonObject MyFriends(JsonElement r)
        {
            User user = FindUser(r);
            var list = Friends(user).Concat(new[] { user });
            return Ok("user_leaderboard", Items(list.OrderByDescending(u => u.max_level).Select(LBUserJson)));
        }

        JsonObject AskGift(JsonElement r)
        {
            User user = FindUser(r);
            if (user.team == null) throw new Failure(400, "You must join a team to ask for lives!");
            var gift = new Gift { id = (++nextId).ToString(), team = user.team, ask_user = user };
            gifts.Add(gift);
            return Ok("gift_request", GiftJson(gift));
        }

        // Oldest first; the client reverses the list so the newest shows on top.
        JsonObject TeamGifts(JsonElement r)
        {
            User user = FindUser(r);
            var list = user.team == null ? new List<Gift>() : gifts.Where(g => g.team == user.team && g.ask_user.team == user.team).ToList();
            return Ok("gift_requests", Items(list.Select(GiftJson)));
        }

        JsonObject MyGifts(JsonElement r)
        {
            User user = FindUser(r);
            return Ok("gift_requests", Items(gifts.Where(g => g.ask_user == user).Select(GiftJson)));
        }

        JsonObject HelpGift(JsonElement r)
        {
            User user = FindUser(r);
            Gift gift = FindGift(r);
            if (gift.ask_user == user) throw new Failure(400, "You can't help yourself!");
            if (user.team == null || user.team != gift.team) throw new Failure(400, "You are not in this team!");
            if (gift.help_users.Contains(user) || gift.used_helps.Contains(user)) throw new Failure(400, "You already helped!");
            if (gift.help_users.Count + gift.used_helps.Count >= MaxHelps) throw new Failure(400, "This request is full!");
            gift.help_users.Add(user);
            user.helped++;
            gift.team.helps.Add(DateTime.UtcNow);
            return Ok("gift_request", GiftJson(gift));
        }

        // The asker takes one helper's life: that helper moves from help_users to used_helps.
        JsonObject ReceiveGift(JsonElement r)
        {
            User user = FindUser(r);
            Gift gift = FindGift(r);
            if (gift.ask_user != user) throw new Failure(400, "This is not your request!");
            string helper_id = Str(r, "help_user_id");
            User helper = gift.help_users.FirstOrDefault(u => u.id == helper_id);
            if (helper == null) throw new Failure(400, "Gift already received!");
            gift.help_users.Remove(helper);
            gift.used_helps.Add(helper);
            return Ok("gift_request", GiftJson(gift));
        }

        // The Facebook friends' (and the caller's own) scores on a level; nothing unless the caller is linked to Facebook.
        JsonObject LevelFriends(JsonElement r)
        {
            User user = FindUser(r);
            int level = Int(r, "level_id");
            var list = user.fb_user_id == "" ? new List<User>() : Friends(user).Concat(new[] { user }).Where(u => Score(u, level) > 0).ToList();
            return Ok("level_friends", Items(list.OrderByDescending(u => Score(u, level)).Select(u => (JsonNode)new JsonObject
            {
                ["team_user"] = UserJson(u), ["score"] = Score(u, level)
            })));
        }

        JsonObject Store(List<string> into, JsonElement r)
        {
            into.Add(r.GetRawText());
            return Ok();
        }

        // ---- replies: every object complete, "" for no string, [] for no list, an empty team for no team ----

        static JsonObject Ok(params object[] pairs)
        {
            var o = new JsonObject { ["status"] = 200, ["message"] = "Successful" };
            for (int i = 0; i < pairs.Length; i += 2) o[(string)pairs[i]] = (JsonNode)pairs[i + 1];
            return o;
        }

        static JsonObject Fail(int status, string message)
        {
            return new JsonObject { ["status"] = status, ["message"] = message };
        }

        static JsonArray Items(IEnumerable<JsonNode> items)
        {
            return new JsonArray(items.ToArray());
        }

        static JsonNode LevelScoreJson(int level, int star, int score)
        {
            return new JsonObject { ["level"] = level, ["star"] = star, ["score"] = score };
        }

        static JsonNode UserJson(User u)
        {
            return new JsonObject
            {
                ["id"] = u == null ? "" : u.id, ["fullname"] = u == null ? "" : u.fullname, ["max_level"] = u == null ? 0 : u.max_level,
                ["country"] = u == null ? "" : u.country, ["helped"] = u == null ? 0 : u.helped, ["icon"] = u == null ? "" : u.icon,
                ["fb_user_id"] = u == null ? "" : u.fb_user_id
            };
        }

        static JsonNode LBUserJson(User u)
        {
            var o = (JsonObject)UserJson(u);
            o["team_info"] = TeamJson(u.team);
            return o;
        }

        static JsonNode TeamJson(Team t)
        {
            DateTime weekAgo = DateTime.UtcNow.AddDays(-7);
            return new JsonObject
            {
                ["id"] = t == null ? "" : t.id, ["name"] = t == null ? "" : t.name, ["team_owner"] = UserJson(t == null ? null : t.owner),
                ["icon"] = t == null ? "" : t.icon, ["weekly_helps"] = t == null ? "0" : t.helps.Count(h => h > weekAgo).ToString(),
                ["required_level"] = t == null ? 0 : t.required_level, ["is_open"] = t == null ? 0 : 1,
                ["team_score"] = t == null ? 0 : TeamScore(t), ["country"] = t == null ? "" : t.country,
                ["team_members"] = Items(t == null ? new JsonNode[0] : t.members.Select(UserJson)), ["total_members"] = t == null ? 0 : t.members.Count
            };
        }

        static JsonNode GiftJson(Gift g)
        {
            return new JsonObject
            {
                ["id"] = g.id, ["gift_type"] = g.gift_type, ["team"] = TeamJson(g.team), ["ask_user"] = UserJson(g.ask_user),
                ["help_users"] = Items(g.help_users.Select(UserJson)), ["used_helps"] = Items(g.used_helps.Select(UserJson))
            };
        }
    }
}
