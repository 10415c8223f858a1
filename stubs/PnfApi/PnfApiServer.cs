// Stand-in for the PNF web API server: serves mobile-registration, mobile-auth and sync
// over HttpListener, with users and per-device sync state kept in memory.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace PnfApi
{
    public sealed class PnfApiServer : IDisposable
    {
        private static readonly string[] SubDataLists =
        {
            "IllnessCategories", "MedicineCategories", "Medicines", "MedicineSub", "MedicineSecondSub",
            "MedicineCategoriesMedication", "MedicineMedication", "MedicineSubMedication", "MedicineSecondSubMedication"
        };

        private static readonly JsonSerializerOptions ReplyOptions =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFile;
        private readonly string _basePath;
        private readonly object _gate = new object();

        // User name (case-insensitive) -> password.
        private readonly Dictionary<string, string> _users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Serial number -> list name -> record Id -> JSON text of the record as last sent to that device.
        private readonly Dictionary<string, Dictionary<string, Dictionary<int, string>>> _devices =
            new Dictionary<string, Dictionary<string, Dictionary<int, string>>>();

        public PnfApiServer(string prefix, string dataFile)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            _dataFile = Path.GetFullPath(dataFile);
            _basePath = new Uri(Prefix).AbsolutePath;
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; }

        public void Start()
        {
            _listener.Start();
            Task.Run(ServeLoopAsync);
        }

        public void Dispose() => _listener.Close();

        private async Task ServeLoopAsync()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = await _listener.GetContextAsync();
                    _ = Task.Run(() => Serve(context));
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void Serve(HttpListenerContext context)
        {
            JsonObject reply;
            try
            {
                new StreamReader(context.Request.InputStream).ReadToEnd(); // The body is always the JSON literal null.
                reply = Handle(context.Request.RawUrl);
            }
            catch (Exception ex)
            {
                reply = Refusal("500", "Server error: " + ex.Message);
            }

            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.Close(Encoding.UTF8.GetBytes(reply.ToJsonString(ReplyOptions)), false);
        }

        // The raw path is {base}{method}/{payload}; base64 may contain '/', so the payload is the whole rest.
        private JsonObject Handle(string rawUrl)
        {
            string path = rawUrl.Split('?')[0];
            path = path.StartsWith(_basePath, StringComparison.OrdinalIgnoreCase) ? path.Substring(_basePath.Length) : string.Empty;
            int slash = path.IndexOf('/');
            string method = slash < 0 ? path : path.Substring(0, slash);
            if (method != "mobile-registration" && method != "mobile-auth" && method != "sync")
            {
                return new JsonObject { ["Code"] = "404", ["Description"] = "Unknown method" };
            }

            JsonObject data = DecodePayload(slash < 0 ? string.Empty : Uri.UnescapeDataString(path.Substring(slash + 1)));
            if (data == null)
            {
                return Refusal("400", "Invalid payload");
            }

            lock (_gate)
            {
                return method == "mobile-registration" ? Register(data)
                    : method == "mobile-auth" ? Authenticate(data)
                    : Sync(data);
            }
        }

        private JsonObject Register(JsonObject data)
        {
            string username = Text(data, "username");
            string password = Text(data, "password");
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(password))
            {
                return Refusal("400", "Username and password are required");
            }

            return _users.TryAdd(username, password)
                ? Result("200", "User successfully registered", null)
                : Refusal("409", "Username is already taken");
        }

        private JsonObject Authenticate(JsonObject data)
        {
            string serialNumber = Text(data, "serialNumber");
            if (!_users.TryGetValue(Text(data, "username") ?? string.Empty, out string password) || password != Text(data, "password"))
            {
                return Refusal("401", "Invalid username or password");
            }

            if (string.IsNullOrEmpty(serialNumber))
            {
                return Refusal("400", "Serial number is required");
            }

            _devices.TryAdd(serialNumber, new Dictionary<string, Dictionary<int, string>>());
            return Changes(serialNumber, "Successfully authenticated");
        }

        private JsonObject Sync(JsonObject data)
        {
            string serialNumber = Text(data, "serialNumber") ?? string.Empty;
            return _devices.ContainsKey(serialNumber)
                ? Changes(serialNumber, "Successfully synced")
                : Refusal("403", "Device is not registered");
        }

        // Builds the ApiRequestResult holding what changed in the data file since this device's last reply.
        private JsonObject Changes(string serialNumber, string description)
        {
            JsonObject file = JsonNode.Parse(File.ReadAllText(_dataFile)).AsObject(); // Re-read on every request.
            Dictionary<string, Dictionary<int, string>> sent = _devices[serialNumber];
            JsonObject[] subData = { new JsonObject(), new JsonObject(), new JsonObject() };
            foreach (string list in SubDataLists)
            {
                JsonArray[] diff = Diff(sent, list, file["SubData"]?[list], "MedicineGenerated");
                for (int i = 0; i < 3; i++)
                {
                    subData[i][list] = diff[i];
                }
            }

            JsonArray[] restricted = Diff(sent, "Restricted", file["Restricted"], "GeneratedId");
            JsonArray[] medication = Diff(sent, "RestrictedMedication", file["RestrictedMedication"], "MedicineGenerated");
            JsonObject reply = Result("200", description, null);
            reply["Data"] = new JsonObject
            {
                ["Added"] = subData[0],
                ["Updated"] = subData[1],
                ["Disabled"] = subData[2],
                ["Restricted"] = new JsonObject
                {
                    ["Added"] = restricted[0],
                    ["Updated"] = restricted[1],
                    ["Disabled"] = restricted[2],
                    ["Medication"] = new JsonObject { ["Added"] = medication[0], ["Updated"] = medication[1], ["Disabled"] = medication[2] }
                },
                ["DeviceState"] = "Active",
                ["ContactDetails"] = file["ContactDetails"]?.DeepClone() ?? new JsonObject()
            };
            return reply;
        }

        // Returns { Added, Updated, Disabled } for one list and remembers the JSON text of every record sent.
        private static JsonArray[] Diff(Dictionary<string, Dictionary<int, string>> sent, string list, JsonNode records, string generatedKey)
        {
            sent.TryAdd(list, new Dictionary<int, string>());
            Dictionary<int, string> known = sent[list];
            JsonArray[] result = { new JsonArray(), new JsonArray(), new JsonArray() };
            foreach (JsonNode node in records as JsonArray ?? new JsonArray())
            {
                JsonObject record = node.DeepClone().AsObject();
                int id = record["Id"].GetValue<int>();
                bool wasSent = known.TryGetValue(id, out string lastText);
                if (record["IsDisabled"]?.GetValue<bool>() == true)
                {
                    if (!wasSent)
                    {
                        continue; // A record this device never had is not sent at all.
                    }

                    record["GeneratedMedicine"] = record[generatedKey]?.DeepClone();
                    result[2].Add(record); // Every disabled record is listed again in each reply.
                }
                else if (wasSent && record.ToJsonString() == lastText)
                {
                    continue;
                }
                else
                {
                    result[wasSent ? 1 : 0].Add(record);
                }

                known[id] = record.ToJsonString();
            }

            return result;
        }

        private static JsonObject DecodePayload(string payload)
        {
            try
            {
                string base64 = payload.Trim().Replace(' ', '+');
                base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
                return JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)))?["data"] as JsonObject;
            }
            catch (Exception ex) when (ex is FormatException || ex is JsonException)
            {
                return null;
            }
        }

        private static string Text(JsonObject data, string name) => data[name]?.ToString();

        private static JsonObject Result(string code, string description, string errorMessage) =>
            new JsonObject { ["Code"] = code, ["Description"] = description, ["ErrorMessage"] = errorMessage };

        // A refusal: the Description says why and never contains "successfully".
        private static JsonObject Refusal(string code, string message)
        {
            JsonObject result = Result(code, message, message);
            result["Data"] = null;
            return result;
        }
    }
}
