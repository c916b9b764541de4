// Stand-in for the quiz web API that the online mode talks to (src/ActionQuiz/ApiAccess.cs), and
// for the update file VersionChecker reads. It listens on 127.0.0.1 and keeps rooms, teams,
// players, answers and room codes ("pointers") in memory. Accounts are a licence service: sign-in
// and sign-up always refuse. Two routes stand for the players' browsers: joining a room and
// answering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace QuizServer
{
    public class QuizStore
    {
        public readonly List<JsonObject> Rooms = new List<JsonObject>();
        public readonly List<JsonObject> Players = new List<JsonObject>();
        public readonly List<JsonObject> Answers = new List<JsonObject>();
        public readonly List<JsonObject> Pointers = new List<JsonObject>();
        public readonly List<string> PasswordResets = new List<string>();
        public int SignOuts;
        public string LatestVersion = "1.0.00";
        internal int NextId;
        internal readonly Random Random = new Random();
    }

    public static class Server
    {
        public static void Main(string[] args)
        {
            WebApplication app = Create(args, out _);
            app.Run();
        }

        // Builds the server from --port (0 picks a free one) and --latest-version.
        public static WebApplication Create(string[] args, out QuizStore store)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls("http://127.0.0.1:" + (builder.Configuration["port"] ?? "5080")).ConfigureKestrel(k => k.AllowSynchronousIO = true);
            WebApplication app = builder.Build();
            var s = store = new QuizStore { LatestVersion = builder.Configuration["latest-version"] ?? "1.0.00" };
            Map(app, s);
            return app;
        }

        static string Now() { return DateTime.Now.ToString("o"); }
        static IResult Json(JsonNode node, int status = 200) { return Results.Content(node.ToJsonString(), "application/json", null, status); }
        static IResult Error(int status, string message) { return Json(new JsonObject { ["error"] = message }, status); }
        static JsonArray Array(IEnumerable<JsonObject> items) { return new JsonArray(items.Select(i => i.DeepClone()).ToArray()); }

        static JsonObject Body(HttpRequest request, string key)
        {
            try { return JsonNode.Parse(request.Body)?[key] as JsonObject; }
            catch (JsonException) { return null; }
        }

        static string Base(HttpRequest request) { return request.Scheme + "://" + request.Host + "/"; }

        static void Map(WebApplication app, QuizStore store)
        {
            // One request at a time changes or reads the store.
            var gate = new System.Threading.SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try { await next(context); }
                finally { gate.Release(); }
            });
            JsonObject Room(string code) { return store.Rooms.FirstOrDefault(r => (string)r["access_code"] == code); }

            app.MapGet("/appversion.json", () => Json(new JsonObject { ["latestversion"] = store.LatestVersion }));

            // Accounts: refused, always.
            app.MapPost("/api/v1/users/sign_in.json", () => Error(401, "Invalid email or password."));
            app.MapPost("/api/v1/users", () => Json(new JsonObject { ["errors"] = new JsonObject { ["registration_code"] = new JsonArray("is invalid") } }, 422));
            app.MapDelete("/users/sign_out.json", () => { store.SignOuts++; return Results.NoContent(); });
            app.MapPost("/api/v1/users/password", (HttpRequest request) =>
            {
                string email = (string)Body(request, "user")?["email"];
                if (string.IsNullOrEmpty(email)) return Error(422, "Email can't be blank");
                store.PasswordResets.Add(email);
                return Json(new JsonObject(), 201);
            });

            app.MapPost("/rooms.json", (HttpRequest request) =>
            {
                JsonObject body = Body(request, "room");
                if (body == null) return Error(400, "A room is required.");
                string code;
                do code = new string(Enumerable.Range(0, 5).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[store.Random.Next(32)]).ToArray());
                while (Room(code) != null);
                var room = new JsonObject
                {
                    ["name"] = (string)body["name"], ["access_code"] = code, ["started_at"] = null, ["ended_at"] = null,
                    ["created_at"] = Now(), ["updated_at"] = Now(), ["destroy_answers"] = false, ["url"] = Base(request) + "rooms/" + code,
                    ["random_teams"] = (bool?)body["random_teams"] ?? false, ["collect_name"] = (bool?)body["collect_name"] ?? true,
                    ["collect_email"] = (bool?)body["collect_email"] ?? false, ["collect_identification"] = (bool?)body["collect_identification"] ?? false,
                    ["game_data"] = body["game_data"]?.DeepClone() ?? new JsonObject(), ["teams"] = new JsonArray(),
                };
                int sort = 0;
                foreach (JsonNode team in body["teams_attributes"] as JsonArray ?? new JsonArray())
                    AddTeam(store, room, (string)team["name"], sort++);
                string pointerCode = (string)body["pointer_code"];
                JsonObject pointer = store.Pointers.FirstOrDefault(p => (string)p["pointer_code"] == pointerCode);
                if (pointer != null) pointer["room_access_code"] = code;
                store.Rooms.Add(room);
                return Json(room, 201);
            });
            app.MapGet("/rooms.json", () => Json(Array(store.Rooms)));
            app.MapGet("/rooms/{code}.json", (string code) => Room(code) is JsonObject room ? Json(room) : Error(404, "Room not found"));
            app.MapPut("/rooms/{code}.json", (string code, HttpRequest request) =>
            {
                JsonObject room = Room(code), body = Body(request, "room");
                if (room == null) return Error(404, "Room not found");
                if (body == null) return Error(400, "A room is required.");
                foreach (string key in new[] { "name", "started_at", "ended_at", "random_teams", "collect_name", "collect_email", "collect_identification", "game_data" })
                    if (body.ContainsKey(key)) room[key] = body[key]?.DeepClone();
                if ((bool?)body["destroy_answers"] == true) store.Answers.RemoveAll(a => (string)a["room_access_code"] == code);
                room["updated_at"] = Now();
                return Json(room);
            });

            app.MapPost("/rooms/{code}/teams.json", (string code, HttpRequest request) =>
            {
                JsonObject room = Room(code), body = Body(request, "team");
                if (room == null) return Error(404, "Room not found");
                if (body == null) return Error(400, "A team is required.");
                return Json(AddTeam(store, room, (string)body["name"], (int?)body["sort"] ?? 0), 201);
            });

            app.MapGet("/rooms/{code}/players.json", (string code) =>
                Room(code) == null ? Error(404, "Room not found") : Json(Array(store.Players.Where(p => (string)p["room_access_code"] == code))));
            // A player's browser joins the room with a name and a team (any team in a room with random teams).
            app.MapPost("/rooms/{code}/players.json", (string code, HttpRequest request) =>
            {
                JsonObject room = Room(code), body = Body(request, "player");
                if (room == null) return Error(404, "Room not found");
                if (string.IsNullOrEmpty((string)body?["name"])) return Error(422, "Name can't be blank");
                List<string> teams = room["teams"].AsArray().Select(t => (string)t["name"]).ToList();
                string team = (string)body["team_name"];
                if ((bool)room["random_teams"] || string.IsNullOrEmpty(team)) team = teams.Count > 0 ? teams[store.Random.Next(teams.Count)] : null;
                else if (!teams.Contains(team)) return Error(422, "Team not found");
                var player = new JsonObject
                {
                    ["id"] = ++store.NextId, ["name"] = (string)body["name"], ["created_at"] = Now(), ["updated_at"] = Now(),
                    ["team_name"] = team, ["room_access_code"] = code, ["email"] = (string)body["email"],
                };
                store.Players.Add(player);
                return Json(player, 201);
            });

            app.MapGet("/rooms/{code}/answers.json", (string code, int? question_no) =>
                Room(code) == null ? Error(404, "Room not found")
                    : Json(Array(store.Answers.Where(a => (string)a["room_access_code"] == code && (question_no == null || (int)a["question_no"] == question_no)))));
            // A player's browser answers a question; a second answer to it replaces the first.
            app.MapPost("/rooms/{code}/answers.json", (string code, HttpRequest request) =>
            {
                JsonObject body = Body(request, "answer");
                JsonObject player = store.Players.FirstOrDefault(p => (string)p["room_access_code"] == code && (int)p["id"] == ((int?)body?["player_id"] ?? -1));
                if (player == null) return Error(404, "Player not found");
                int question = (int?)body["question_no"] ?? 0;
                JsonObject answer = store.Answers.FirstOrDefault(a => (int)a["player_id"] == (int)player["id"] && (int)a["question_no"] == question);
                if (answer == null)
                {
                    answer = new JsonObject
                    {
                        ["room_access_code"] = code, ["player_id"] = (int)player["id"], ["question_no"] = question,
                        ["created_at"] = Now(), ["player_name"] = (string)player["name"],
                    };
                    store.Answers.Add(answer);
                }
                answer["choice"] = (string)body["choice"];
                answer["updated_at"] = Now();
                return Json(answer, 201);
            });

            app.MapPost("/api/v1/room_pointers.json", (HttpRequest request) =>
            {
                string pointerCode = (string)Body(request, "room_pointer")?["pointer_code"];
                if (string.IsNullOrEmpty(pointerCode)) return Error(422, "Pointer code can't be blank");
                if (store.Pointers.Any(p => (string)p["pointer_code"] == pointerCode))
                    return Json(new JsonObject { ["pointer_code"] = new JsonArray("has already been taken") }, 422);
                int id = ++store.NextId;
                var pointer = new JsonObject
                {
                    ["pointer_code"] = pointerCode, ["id"] = id, ["room_access_code"] = null, ["organization_id"] = null,
                    ["created_at"] = Now(), ["updated_at"] = Now(), ["url"] = Base(request) + "api/v1/room_pointers/" + id + ".json",
                };
                store.Pointers.Add(pointer);
                return Json(pointer, 201);
            });
            app.MapGet("/api/v1/room_pointers.json", () => Json(Array(store.Pointers)));
            app.MapDelete("/api/v1/room_pointers/{id}.json", (int id) =>
                store.Pointers.RemoveAll(p => (int)p["id"] == id) > 0 ? Results.NoContent() : Error(404, "Pointer not found"));
        }

        // A team of the room by its sort: created, or renamed when the sort is taken.
        static JsonObject AddTeam(QuizStore store, JsonObject room, string name, int sort)
        {
            JsonArray teams = room["teams"].AsArray();
            JsonObject team = teams.OfType<JsonObject>().FirstOrDefault(t => (int)t["sort"] == sort);
            if (team == null)
            {
                team = new JsonObject { ["id"] = ++store.NextId, ["sort"] = sort, ["created_at"] = Now() };
                teams.Add(team);
            }
            team["name"] = name;
            team["updated_at"] = Now();
            return (JsonObject)team.DeepClone();
        }
    }
}
