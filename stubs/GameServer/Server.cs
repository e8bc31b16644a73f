// Stand-in for the game's server: an HttpListener on http://localhost:PORT/ that answers the
// client's JSON requests from the game data in data.json, with each player's state in memory.
// Rules: creating a user returns new credentials; a created player is PROGRESS until its next
// read, then FINISH; showing the current tutorial step's story episode moves the tutorial on;
// receiving presents moves them into the player's items; a gacha draw picks that many rewards at
// random from the gacha's list: a unit new to the player comes back as new and is kept, one it has
// comes back as its unit pieces, and items go into the player's items.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        const int Progress = 1;
        const int Finish = 2;
        const int DungeonEntry = 2;
        const int Unit = 1;
        const int UnitPiece = 2;

        class Player
        {
            public int Id;
            public string Token;
            public string Name = string.Empty;
            public int TitleCode;
            public int Register;
            public int Status;
            public int Step;
            public JsonNode DungeonEntry;
            public readonly List<int> Visited = new List<int>();
            public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
            public readonly List<(int code, int num)> Presents = new List<(int, int)>();
            public readonly HashSet<int> ReceivedAchievements = new HashSet<int>();
            public readonly HashSet<int> Units = new HashSet<int>();
            public int BonusDays;
            public DateTime? LastBonus;
        }

        class ApiError : Exception
        {
            public readonly int Status;

            public ApiError(int status, string message) : base(message)
            {
                Status = status;
            }
        }

        static readonly string[] ApStatuses = { "Normal", "Error", "Expired", "Maintenance" };

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Player> users = new Dictionary<string, Player>();
        readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
        readonly object gate = new object();

        /// <summary>
        /// The game data; requests read it as it is at the time.
        /// </summary>
        public readonly JsonObject Data;

        /// <summary>
        /// What the access point answers: Normal, Error, Expired or Maintenance, and a message.
        /// </summary>
        public string ApStatus = "Normal";
        public string ApMessage;

        public Server(int port, JsonObject data)
        {
            Data = data;
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public static JsonObject LoadData()
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (gate) Handle(context);
            }
        }

        void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var result = Route(context.Request);
                var bytes = result as byte[] ?? Encoding.UTF8.GetBytes(((JsonNode)result).ToJsonString());
                response.ContentType = result is byte[] ? "application/octet-stream" : "application/json";
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (ApiError e)
            {
                WriteError(response, e.Status, e.Message);
            }
            catch (Exception e)
            {
                WriteError(response, 500, e.Message);
            }
            response.Close();
        }

        static void WriteError(HttpListenerResponse response, int status, string message)
        {
            response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(new JsonObject { ["error"] = message }.ToJsonString());
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        object Route(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.TrimStart('/');
            if (path == "access_point") return AccessPoint(request);
            if (path == "api/assets/manifest") return new JsonObject { ["bundles"] = Data["bundles"].DeepClone() };
            if (path.StartsWith("api/assets/")) return Asset(path.Substring("api/assets/".Length));
            if (path.StartsWith("api/images/")) return Image(path.Substring("api/images/".Length));

            var body = ReadBody(request);
            if (path == "api/users") return CreateUser();
            if (path == "api/login") return Login(body);

            Player player;
            if (!sessions.TryGetValue(request.Headers["X-Session"] ?? string.Empty, out player))
            {
                throw new ApiError(401, "ログインしてください");
            }
            switch (path)
            {
                case "api/player": return ReadPlayer(player);
                case "api/player/create": return CreatePlayer(player, body);
                case "api/player/visit":
                    player.Visited.Add((int)body["scene_type"]);
                    return PlayerJson(player);
                case "api/titles/initial": return new JsonObject { ["titles"] = Data["titles"].DeepClone() };
                case "api/tutorial/current": return CurrentStep(player);
                case "api/episode/show": return ShowEpisode(player, (int)body["code"]);
                case "api/home": return Home(player);
                case "api/present/list": return Presents(player);
                case "api/present/receive": return ReceivePresents(player);
                case "api/achievement/list": return Achievements(player);
                case "api/achievement/receive": return ReceiveAchievement(player, (int)body["code"]);
                case "api/login_bonus/receive": return ReceiveLoginBonus(player);
                case "api/login_bonus/list":
                    return new JsonObject { ["login_bonuses"] = new JsonArray(LoginBonus(player, false)) };
                case "api/dungeon/tabs": return DungeonTabs((int)body["first_tab_code"], (bool)body["multi"]);
                case "api/dungeon/regions": return DungeonList((int)body["tab_code"], null);
                case "api/dungeon/dungeons": return DungeonList((int)body["tab_code"], (int?)body["region_code"] ?? 0);
                case "api/dungeon/drops": return Drops((int)body["dungeon_code"]);
                case "api/dungeon/entry": return EnterDungeon(player, (int)body["dungeon_code"]);
                case "api/gacha/list": return new JsonObject { ["gachas"] = Data["gachas"].DeepClone() };
                case "api/gacha/draw": return DrawGacha(player, (int)body["code"], (int)body["num"]);
            }
            throw new ApiError(404, "not found: " + path);
        }

        static JsonObject ReadBody(HttpListenerRequest request)
        {
            if (!request.HasEntityBody) return new JsonObject();
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
            }
        }

        #region Access point and files

        JsonNode AccessPoint(HttpListenerRequest request)
        {
            var root = "http://" + request.Url.Authority + "/";
            return new JsonObject
            {
                ["status"] = Math.Max(0, Array.IndexOf(ApStatuses, ApStatus)),
                ["message"] = ApMessage ?? (string)Data["ap_message"],
                ["host"] = root + "api/",
                ["assets_version"] = Data["assets_version"].DeepClone(),
                ["store_url"] = root + "web/store",
                ["environment"] = 1,
            };
        }

        /// <summary>
        /// A listed bundle or a sound file; their contents are blank.
        /// </summary>
        byte[] Asset(string name)
        {
            var listed = Data["bundles"].AsArray().Any(b => (string)b == name);
            if (!listed && !(name.StartsWith("sound/") && name.EndsWith(".acb"))) throw new ApiError(404, "no asset: " + name);
            return Encoding.UTF8.GetBytes("blank asset " + name);
        }

        static byte[] Image(string name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "images", Path.GetFileName(name));
            if (!File.Exists(path)) throw new ApiError(404, "no image: " + name);
            return File.ReadAllBytes(path);
        }

        #endregion

        #region Users and players

        JsonNode CreateUser()
        {
            var player = new Player { Id = users.Count + 1, Token = Guid.NewGuid().ToString("N") };
            foreach (var item in Data["initial_items"].AsArray()) player.Items[(int)item["code"]] = (int)item["num"];
            foreach (var present in Data["initial_presents"].AsArray()) player.Presents.Add(((int)present["code"], (int)present["num"]));
            var userId = Guid.NewGuid().ToString("N");
            users[userId] = player;
            return new JsonObject { ["user_id"] = userId, ["token"] = player.Token };
        }

        JsonNode Login(JsonObject body)
        {
            Player player;
            if (!users.TryGetValue((string)body["user_id"] ?? string.Empty, out player) || player.Token != (string)body["token"])
            {
                throw new ApiError(401, "ユーザーが見つかりません");
            }
            var session = Guid.NewGuid().ToString("N");
            sessions[session] = player;
            return new JsonObject { ["session"] = session };
        }

        /// <summary>
        /// A created player reads as PROGRESS once, then FINISH.
        /// </summary>
        JsonNode ReadPlayer(Player player)
        {
            var json = PlayerJson(player);
            if (player.Register == Progress) player.Register = Finish;
            return json;
        }

        JsonNode CreatePlayer(Player player, JsonObject body)
        {
            var name = (string)body["name"] ?? string.Empty;
            var titleCode = (int)body["title_code"];
            if (player.Register != 0) throw new ApiError(400, "登録済みです");
            if (name.Length < 2 || name.Length > 8) throw new ApiError(400, "2文字以上8文字以下で入力してください");
            if (Title(titleCode) == null) throw new ApiError(400, "称号が見つかりません");
            player.Name = name;
            player.TitleCode = titleCode;
            player.Register = Progress;
            return PlayerJson(player);
        }

        JsonNode Title(int code)
        {
            return Data["titles"].AsArray().FirstOrDefault(t => (int)t["code"] == code)?.DeepClone();
        }

        JsonNode PlayerJson(Player player)
        {
            var next = NextAchievement(player);
            return new JsonObject
            {
                ["id"] = player.Id,
                ["name"] = player.Name,
                ["status"] = player.Status,
                ["register_status"] = player.Register,
                ["title"] = Title(player.TitleCode),
                ["tutorial"] = CurrentStep(player),
                ["story"] = Data["story"].DeepClone(),
                ["notification"] = new JsonObject
                {
                    ["present"] = player.Presents.Count > 0,
                    ["achievement"] = next != null && (bool)next["completed"],
                    ["catalog"] = false,
                    ["friend_approval"] = false,
                    ["unread_chat_group"] = false,
                },
                ["game_alert"] = Data["game_alert"].DeepClone(),
                ["next_achievement"] = next,
                ["battle"] = null,
                ["dungeon_entry"] = player.DungeonEntry?.DeepClone(),
                ["visited_scene_types"] = new JsonArray(player.Visited.Select(v => (JsonNode)v).ToArray()),
            };
        }

        JsonNode CurrentStep(Player player)
        {
            var steps = Data["tutorial_steps"].AsArray();
            if (player.Step < steps.Count) return steps[player.Step].DeepClone();
            return new JsonObject { ["tutorial_type"] = 0, ["graphic_paths"] = new JsonArray() };
        }

        /// <summary>
        /// Showing the current step's story moves the tutorial on.
        /// </summary>
        JsonNode ShowEpisode(Player player, int code)
        {
            var episode = Data["episodes"].AsArray().FirstOrDefault(e => (int)e["code"] == code);
            if (episode == null) throw new ApiError(404, "エピソードが見つかりません");
            var step = CurrentStep(player);
            if ((int)step["tutorial_type"] == 1 && (int)step["story_code"] == code) player.Step++;
            var shown = episode.DeepClone().AsObject();
            var reward = shown["reward"];
            shown.Remove("reward");
            return new JsonObject { ["episode"] = shown, ["reward"] = reward?.DeepClone() };
        }

        #endregion

        #region Home

        JsonNode ItemJson(int code, int num)
        {
            var item = Data["items"].AsArray().First(i => (int)i["code"] == code);
            return new JsonObject
            {
                ["id"] = code,
                ["code"] = code,
                ["name"] = item["name"].DeepClone(),
                ["num"] = num,
                ["attribute_type"] = item["attribute_type"].DeepClone(),
                ["icon_path"] = item["icon_path"].DeepClone(),
            };
        }

        JsonArray EventItems(Player player)
        {
            var eventCodes = Data["items"].AsArray().Where(i => (bool)i["event"]).Select(i => (int)i["code"]);
            return new JsonArray(eventCodes.Where(c => player.Items.ContainsKey(c)).Select(c => ItemJson(c, player.Items[c])).ToArray());
        }

        JsonNode Home(Player player)
        {
            var home = Data["home"];
            return new JsonObject
            {
                ["player"] = PlayerJson(player),
                ["event_items"] = EventItems(player),
                ["banner"] = home["banner"].DeepClone(),
                ["navi"] = home["navi"].DeepClone(),
                ["season"] = home["season"].DeepClone(),
                ["game_alert"] = Data["game_alert"].DeepClone(),
            };
        }

        static void Give(Player player, int code, int num)
        {
            int held;
            player.Items.TryGetValue(code, out held);
            player.Items[code] = held + num;
        }

        JsonNode Presents(Player player)
        {
            var rewards = player.Presents.Select(p =>
            {
                var reward = ItemJson(p.code, p.num);
                reward["content_type"] = 3;
                return reward;
            });
            return new JsonObject { ["rewards"] = new JsonArray(rewards.ToArray()), ["event_items"] = EventItems(player) };
        }

        JsonNode ReceivePresents(Player player)
        {
            foreach (var present in player.Presents) Give(player, present.code, present.num);
            player.Presents.Clear();
            return Presents(player);
        }

        JsonNode NextAchievement(Player player)
        {
            return Data["achievements"].AsArray().FirstOrDefault(a => !player.ReceivedAchievements.Contains((int)a["code"]))?.DeepClone();
        }

        JsonNode Achievements(Player player)
        {
            return new JsonObject { ["next_achievement"] = NextAchievement(player) };
        }

        JsonNode ReceiveAchievement(Player player, int code)
        {
            var next = NextAchievement(player);
            if (next == null || (int)next["code"] != code || !(bool)next["completed"])
            {
                throw new ApiError(400, "まだ達成していません");
            }
            player.ReceivedAchievements.Add(code);
            return Achievements(player);
        }

        JsonNode LoginBonus(Player player, bool receivedNow)
        {
            var board = Data["login_bonus"].DeepClone().AsObject();
            board["days"] = player.BonusDays;
            board["received_now"] = receivedNow;
            return board;
        }

        /// <summary>
        /// Once a day the next day's reward of the board is received.
        /// </summary>
        JsonNode ReceiveLoginBonus(Player player)
        {
            var today = DateTime.UtcNow.Date;
            var boards = new JsonArray();
            if (player.LastBonus != today)
            {
                player.LastBonus = today;
                var rewards = Data["login_bonus"]["rewards"].AsArray();
                player.BonusDays = player.BonusDays % rewards.Count + 1;
                var reward = rewards[player.BonusDays - 1];
                Give(player, (int)reward["code"], (int)reward["num"]);
                boards.Add(LoginBonus(player, true));
            }
            return new JsonObject { ["login_bonuses"] = boards };
        }

        #endregion

        #region Dungeon

        JsonNode DungeonTabs(int firstTabCode, bool multi)
        {
            var tabs = Data["dungeon"]["tabs"].AsArray().Where(t => (bool)t["multi_flg"] == multi).ToList();
            var first = tabs.FirstOrDefault(t => (int)t["code"] == firstTabCode) ?? tabs.First();
            var list = DungeonList((int)first["code"], (bool)first["region_flg"] ? null : 0);
            list["dungeon_tabs"] = new JsonArray(tabs.Select(t => t.DeepClone()).ToArray());
            list["first_tab_code"] = first["code"].DeepClone();
            return list;
        }

        /// <summary>
        /// The regions of a tab (no region code) or the dungeons of a tab and region.
        /// </summary>
        JsonObject DungeonList(int tabCode, int? regionCode)
        {
            var dungeon = Data["dungeon"];
            var regions = regionCode == null ? dungeon["regions"].AsArray().Where(r => (int)r["tab_code"] == tabCode) : Enumerable.Empty<JsonNode>();
            var dungeons = regionCode == null ? Enumerable.Empty<JsonNode>()
                : dungeon["dungeons"].AsArray().Where(d => (int)d["tab_code"] == tabCode && (int)d["region_code"] == regionCode);
            return new JsonObject
            {
                ["regions"] = new JsonArray(regions.Select(r => r.DeepClone()).ToArray()),
                ["dungeons"] = new JsonArray(dungeons.Select(d => d.DeepClone()).ToArray()),
            };
        }

        JsonNode Drops(int dungeonCode)
        {
            var drops = Data["dungeon"]["drops"].AsArray().Where(d => (int)d["dungeon_code"] == dungeonCode);
            return new JsonObject { ["rewards"] = new JsonArray(drops.Select(d => d.DeepClone()).ToArray()) };
        }

        JsonNode EnterDungeon(Player player, int dungeonCode)
        {
            if (!Data["dungeon"]["dungeons"].AsArray().Any(d => (int)d["code"] == dungeonCode))
            {
                throw new ApiError(404, "ダンジョンが見つかりません");
            }
            player.Status = DungeonEntry;
            player.DungeonEntry = new JsonObject { ["dungeon_code"] = dungeonCode };
            return player.DungeonEntry.DeepClone();
        }

        #endregion

        #region Gacha

        JsonNode DrawGacha(Player player, int code, int num)
        {
            var gacha = Data["gachas"].AsArray().FirstOrDefault(g => (int)g["code"] == code);
            if (gacha == null) throw new ApiError(404, "ガチャが見つかりません");
            var rewards = gacha["rewards"].AsArray();
            var results = new JsonArray();
            for (var i = 0; i < num; i++)
            {
                var reward = rewards[Random.Shared.Next(rewards.Count)].DeepClone();
                var result = new JsonObject { ["reward"] = reward, ["new_flg"] = false };
                if ((int)reward["content_type"] != Unit)
                {
                    Give(player, (int)reward["code"], (int)reward["num"]);
                }
                else if (player.Units.Add((int)reward["code"]))
                {
                    result["new_flg"] = true;
                }
                else
                {
                    var pieces = reward.DeepClone();
                    pieces["content_type"] = UnitPiece;
                    pieces["name"] = (string)reward["name"] + "のかけら";
                    pieces["num"] = Data["unit_pieces"].DeepClone();
                    result["converted_reward"] = pieces;
                }
                results.Add(result);
            }
            return new JsonObject { ["results"] = results };
        }

        #endregion
    }
}
