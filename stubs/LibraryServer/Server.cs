// Stand-in for the product's web API server, which can't be had here: serves every route that
// Library.Api calls on HttpListener, from seed.json and in-memory state. Sign-in and billing are
// plain stand-ins: tokens are random strings, and a purchase or subscription stays unpaid unless a
// test calls MarkPaid; an item's link and drop go only to a user who may have the item.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LibraryServer
{
    public sealed class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<(string Method, Regex Path, bool NeedsToken, Func<Request, object> Handle)> _routes = new List<(string, Regex, bool, Func<Request, object>)>();
        private readonly object _lock = new object();
        private readonly JObject _seed;
        private readonly byte[] _png;

        private readonly List<JObject> _categories;
        private readonly List<JObject> _vendors;
        private readonly Dictionary<string, JObject> _items = new Dictionary<string, JObject>();
        private readonly Dictionary<string, byte[]> _archives = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, byte[]> _uploads = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Reply> _images = new Dictionary<string, Reply>();
        private readonly Dictionary<string, JObject> _users = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
        private readonly List<JObject> _collections = new List<JObject>();
        private readonly Dictionary<string, Dictionary<string, int>> _votes = new Dictionary<string, Dictionary<string, int>>();
        private readonly List<JObject> _complaints = new List<JObject>();
        private readonly List<JObject> _purchases = new List<JObject>();
        private readonly List<JObject> _pendingSubscriptions = new List<JObject>();
        private DateTime _lastUpdateAt;
        private int _nextId = 1000;

        public Server(int port = 0, string seedPath = null)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            BaseUrl = $"http://localhost:{port}/";
            // Any host name, so that it also serves as the proxy of the analytics endpoint.
            _listener.Prefixes.Add($"http://*:{port}/");

            _seed = JObject.Parse(File.ReadAllText(seedPath ?? Path.Combine(Path.GetDirectoryName(new Uri(typeof(Server).Assembly.CodeBase).LocalPath), "seed.json")));
            _png = Convert.FromBase64String((string)_seed["Png"]);
            _lastUpdateAt = (DateTime)_seed["LastUpdateAt"];
            _categories = _seed["Categories"].Cast<JObject>().ToList();
            _vendors = _seed["Vendors"].Cast<JObject>().ToList();
            foreach (JObject item in _seed["Items"])
            {
                _items[(string)item["Id"]] = item;
                if (item["Files"] is JObject files)
                {
                    item.Remove("Files");
                    _archives[(string)item["Id"]] = Zip(files.Properties().ToDictionary(p => p.Name, p => Encoding.UTF8.GetBytes((string)p.Value)));
                }
            }

            foreach (JObject user in _seed["Users"]) AddUser(user);

            AddRoutes();
        }

        public string BaseUrl { get; }

        /// <summary>The hits of every route, by "METHOD path".</summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>The bodies of the analytics hits posted to collect, as a proxy passes them on.</summary>
        public List<string> Hits { get; } = new List<string>();

        public void Start()
        {
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }

        /// <summary>
        /// The billing stand-in's only way to mark the user's pending purchases and subscriptions paid: a test calls it.
        /// </summary>
        public void MarkPaid(string email)
        {
            lock (_lock)
            {
                foreach (var purchase in _purchases.Where(p => (string)p["Email"] == email)) purchase["Paid"] = true;
                foreach (var pending in _pendingSubscriptions.Where(p => (string)p["Email"] == email).ToList())
                {
                    _users[email]["Subscription"] = NewSubscription((int)pending["TariffId"], (int)pending["TariffTermId"]);
                    _pendingSubscriptions.Remove(pending);
                }
            }
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch
                {
                    return;
                }

                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = new Request(context.Request);
                lock (_lock) Requests.Add($"{request.Method} {request.Path}");

                var method = request.Method == "HEAD" ? "GET" : request.Method;
                var route = _routes.FirstOrDefault(r => r.Method == method && r.Path.IsMatch(request.Path));
                object result;
                if (route.Handle == null)
                {
                    result = new Reply(404);
                }
                else
                {
                    request.Match = route.Path.Match(request.Path);
                    var authorization = context.Request.Headers["Authorization"];
                    if (authorization != null)
                    {
                        lock (_lock) request.Email = _tokens.TryGetValue(authorization.Replace("Bearer ", ""), out var email) ? email : null;
                    }

                    result = (authorization != null && request.Email == null) || (route.NeedsToken && request.Email == null)
                        ? new Reply(401)
                        : Handle(route.Handle, request);
                }

                var reply = result as Reply ?? new Reply(200, result);
                response.StatusCode = reply.Status;
                var body = reply.Bytes ?? (reply.Body == null ? Array.Empty<byte>() : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply.Body)));
                if (reply.Bytes != null && Regex.Match(context.Request.Headers["Range"] ?? "", @"bytes=(\d+)-") is { Success: true } range)
                {
                    body = body.Skip(int.Parse(range.Groups[1].Value)).ToArray();
                    response.StatusCode = 206;
                }

                response.ContentType = reply.ContentType;
                response.ContentLength64 = body.Length;
                if (request.Method != "HEAD") response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                Console.Error.WriteLine(e);
            }
            finally
            {
                response.Close();
            }
        }

        private object Handle(Func<Request, object> handle, Request request)
        {
            lock (_lock) return handle(request);
        }

        private void AddRoutes()
        {
            Route("GET", "api/ping", false, r => new Reply(200));
            Route("POST", "collect", false, r => { Hits.Add(Encoding.UTF8.GetString(r.Body)); return new Reply(200); });
            Route("GET", "api/v1/update", false, r => _seed["Update"]);
            Route("GET", "updates/Setup.exe", false, r => new Reply(Encoding.UTF8.GetBytes("installer " + _seed["Update"]["Version"]), "application/octet-stream"));
            Route("GET", "updates/update.png", false, r => new Reply(_png, "image/png"));
            Route("GET", @"updates/(?<name>[^/]+)\.json", false, GetManifest);

            Route("GET", "api/v1/categories", false, GetCategories);
            Route("POST", "api/v1/categories", false, CreateCategory);
            Route("GET", "api/v1/vendors", false, r => Ok(_vendors));
            Route("GET", "api/v1/usergroups", true, GetUserGroups);
            Route("GET", "api/v1/news", false, GetNews);

            Route("GET", "api/v1/items/info", false, r => Ok(new { PartsCount = PartsCount(r), TotalCount = ItemsOf(r).Count(), LastUpdateAt = _lastUpdateAt }));
            Route("GET", "api/v1/items/part", false, r => Ok(ItemsOf(r).Skip(r.Int("page").Value * PartSize).Take(PartSize).Select(i => ItemView(i, r)).ToList()));
            Route("GET", "api/v1/items/owned", true, r => Ok(ItemsOf(r).Where(i => IsOwned(i, r.Email)).Select(i => ItemView(i, r)).ToList()));
            Route("GET", "api/v1/items/search", false, SearchItems);
            Route("GET", "api/v1/items/IsModelExist", false, ItemExists);
            Route("POST", "api/v1/items/TempLink", true, CreateTempLink);
            Route("DELETE", "api/v1/items/TempLink", true, r => Ok(_uploads.Remove(UploadKey(r.Query["key"])) ? "deleted" : "not found"));
            Route("PUT", @"uploads/(?<key>[0-9a-f]+)", false, r => { _uploads[r.Group("key")] = r.Body; return new Reply(200); });
            Route("POST", @"api/v1/items/(?<kind>drop|dropFree|dropPaid)", true, Drop);
            Route("POST", "api/v1/items", true, r => SaveItem(r, null));
            Route("PUT", @"api/v1/items/(?<id>[^/]+)/updateModel", true, r => SaveItem(r, r.Group("id")));
            Route("PUT", @"api/v1/items/(?<id>[^/]+)/uploadItemData", true, UploadItemData);
            Route("PUT", @"api/v1/items/(?<id>[^/]+)/updateAdditionalImages", true, UpdateAdditionalImages);
            Route("GET", @"api/v1/items/(?<id>[^/]+)/tags", false, GetTags);
            Route("GET", @"api/v1/items/(?<id>[^/]+)/link", true, GetLink);
            Route("GET", @"api/v1/items/(?<id>[^/]+)/voting", false, r => WithItem(r, item => Ok(Voting(r.Group("id"), r.Email))));
            Route("POST", @"api/v1/items/(?<id>[^/]+)/vote", true, Vote);
            Route("GET", @"api/v1/items/(?<id>[^/]+)", false, r => WithItem(r, item => Ok(ItemView(item, r))));
            Route("DELETE", @"api/v1/items/(?<id>[^/]+)", true, DeleteItem);
            Route("GET", @"files/(?<id>[^/]+)\.zip", false, r => _archives.TryGetValue(r.Group("id"), out var archive) ? new Reply(archive, "application/zip") : new Reply(404));

            Route("GET", @"api/v1/images/categories/(?<id>\d+)", false, r => _categories.Any(c => (int)c["Id"] == r.IntGroup("id")) ? new Reply(_png, "image/png") : new Reply(404));
            Route("GET", @"api/v1/images/items/(?<id>[^/]+)", false, r => Image(r.Group("id"), _items.TryGetValue(r.Group("id"), out var item) && (string)item["CreatedBy"] == null));
            Route("GET", @"api/v1/images/(?<id>\d+)", false, r => Image(r.Group("id"), _items.Values.Any(i => (string)i["CreatedBy"] == null && i["Images"].Any(image => (int)image["Id"] == r.IntGroup("id")))));

            Route("POST", @"api/v1/complaints/(?<id>[^/]+)", false, AddComplaint);
            Route("GET", @"api/v1/complaints/(?<id>[^/]+)", false, r => Ok(_complaints.LastOrDefault(c => (string)c["ItemId"] == r.Group("id") && (string)c["UserId"] == UserId(r.Email))));

            Route("GET", "api/v1/collections", true, r => Ok(VisibleCollections(r.Email).Select(CollectionView).ToList()));
            Route("GET", "api/v1/collections/info", true, r => Ok(VisibleCollections(r.Email).Select(c => new { Id = c["Id"], UpdatedAt = c["UpdatedAt"] }).ToList()));
            Route("POST", "api/v1/collections", true, r => Ok(CollectionView(NewCollection(r.Email, (string)r.Json["Name"], new JArray()))));
            Route("GET", @"api/v1/collections/(?<id>\d+)/info", true, r => WithCollection(r, false, c => Ok(new { Id = c["Id"], UpdatedAt = c["UpdatedAt"] })));
            Route("GET", @"api/v1/collections/(?<id>\d+)", true, r => WithCollection(r, false, c => Ok(CollectionView(c))));
            Route("PATCH", @"api/v1/collections/(?<id>\d+)", true, r => WithCollection(r, true, c => { c["Name"] = (string)r.Json["Name"]; return Ok(CollectionView(Touch(c))); }));
            Route("DELETE", @"api/v1/collections/(?<id>\d+)", true, r => WithCollection(r, true, c => { _collections.Remove(c); return Ok(); }));
            Route("POST", @"api/v1/collections/(?<id>\d+)/share", true, r => WithCollection(r, true, c => { c["CanBeShared"] = true; return Ok(CollectionView(Touch(c))); }));
            Route("DELETE", @"api/v1/collections/(?<id>\d+)/share", true, r => WithCollection(r, true, c => { c["CanBeShared"] = false; return Ok(CollectionView(Touch(c))); }));
            Route("POST", @"api/v1/collections/(?<id>\d+)/access", true, AddAccess);
            Route("DELETE", @"api/v1/collections/(?<id>\d+)/access", true, DeleteAccess);
            Route("POST", @"api/v1/collections/(?<id>\d+)/copy", true, r => WithCollection(r, false, c => Ok(CollectionView(NewCollection(r.Email, (string)c["Name"], (JArray)c["Items"].DeepClone())))));
            Route("DELETE", @"api/v1/collections/(?<id>\d+)/items", true, r => WithCollection(r, true, c => { ((JArray)c["Items"]).Clear(); return Ok(CollectionView(Touch(c))); }));
            Route("POST", @"api/v1/collections/(?<id>\d+)/(?<item>[^/]+)", true, AddCollectionItem);
            Route("DELETE", @"api/v1/collections/(?<id>\d+)/(?<item>[^/]+)", true, DeleteCollectionItem);

            Route("GET", "api/v1/purchases", true, r => Ok(_purchases.Where(p => (string)p["Email"] == r.Email && (bool)p["Paid"]).Select(p => new { ItemId = p["ItemId"], CreatedAt = p["CreatedAt"] }).ToList()));
            Route("POST", "api/v1/purchases/purchase", true, Purchase);
            Route("GET", "api/v1/subscriptions", true, r => Ok(_users[r.Email]["Subscription"]));
            Route("POST", "api/v1/subscriptions/subscribe", true, Subscribe);
            Route("GET", "api/v1/subscriptions/tariffs", false, r => Ok(_seed["Tariffs"]));
            Route("GET", "api/v1/subscriptions/discount", true, r => Ok(new { Discount = _users[r.Email]["Discount"], DiscountDescription = "Скидка", DiscountDescriptionEn = "Discount" }));
            Route("GET", @"pay/(?<key>[0-9a-f]+)", false, r => new Reply(Encoding.UTF8.GetBytes("Payment page of the billing stand-in: nothing is charged here."), "text/plain"));

            AddUserRoutes();
        }

        private void AddUserRoutes()
        {
            Route("POST", "api/v1/users/register", false, Register);
            Route("POST", "api/v1/users/login", false, r =>
                _users.TryGetValue((string)r.Json["Email"] ?? "", out var user) && (string)user["Password"] == (string)r.Json["Password"]
                    ? Ok(NewToken((string)user["Email"]))
                    : Error("Wrong email or password"));
            Route("GET", "api/v1/users/token", true, r => Ok(r.Email));
            Route("POST", "api/v1/users/token", true, r => { _tokens.Remove(r.Token); return Ok(NewToken(r.Email)); });
            Route("PUT", "api/v1/users/language", true, r => Ok((string)(_users[r.Email]["ClientLanguage"] = (string)r.Json["ClientLanguage"])));
            Route("POST", "api/v1/users/resetPassword", false, r => _users.ContainsKey(r.Query["email"] ?? "") ? Ok("sent") : Error("Unknown email"));
            Route("PUT", "api/v1/users/password", true, r =>
            {
                var user = _users[r.Email];
                if ((string)user["Password"] != (string)r.Json["OldPassword"]) return Error("Wrong password");
                user["Password"] = (string)r.Json["Password"];
                return Ok("changed");
            });
            Route("POST", "api/v1/users/confirmEmail", false, r => _users.TryGetValue(r.Query["email"] ?? "", out var user) ? Ok((string)(user["IsConfirmed"] = "True")) : Error("Unknown email"));
            Route("GET", "api/v1/users/isEmailRegistered", false, r => Ok(_users.ContainsKey(r.Query["email"] ?? "")));
            Route("GET", "api/v1/users/isEmailConfirmed", false, r => Ok(_users.TryGetValue(r.Query["email"] ?? "", out var user) && user["IsConfirmed"] != null));
            Route("GET", "api/v1/users/properties", true, r => Ok(Properties(_users[r.Email])));
            Route("GET", "api/v1/users/public/address", false, r => _users.Values.Any(u => (string)u["PublicAddress"] == r.Query["publicAddress"]) ? Error("Address is taken") : Ok());
            Route("GET", "api/v1/users/public", true, r => Ok(PublicProperties(_users[r.Email])));
            Route("GET", @"api/v1/users/public/(?<id>[^/]+)", false, r =>
                _users.Values.FirstOrDefault(u => (string)u["Id"] == r.Group("id") || (string)u["PublicAddress"] == r.Group("id")) is JObject user ? Ok(PublicProperties(user)) : new Reply(404));
            foreach (var field in new[] { "name", "address", "status" })
            {
                Route("PUT", "api/v1/users/public/" + field, true, r =>
                {
                    var name = "Public" + char.ToUpper(field[0]) + field.Substring(1);
                    _users[r.Email][name] = (string)r.Json[name];
                    return Ok(PublicProperties(_users[r.Email]));
                });
            }

            foreach (var image in new[] { "avatar", "cover" })
            {
                Route("PUT", "api/v1/users/public/" + image, true, r =>
                {
                    _users[r.Email][image] = $"{BaseUrl}users/{UserId(r.Email)}/{image}.png";
                    return Ok(PublicProperties(_users[r.Email]));
                });
            }

            Route("GET", "api/v1/users/transactions", true, r => Ok(new { Balance = _users[r.Email]["Balance"], UserTransactions = _users[r.Email]["Transactions"] }));
            Route("POST", "api/v1/users/transactions/withdrawal", true, Withdraw);
            Route("POST", "api/v1/users/promoCode", false, r => Ok(new { IsAlreadyUsed = !_users.ContainsKey(r.Query["email"] ?? ""), SubscriptionFailed = false, GroupsUpdated = false, DiscountUpdated = false, SubscriptionUpdated = false }));
            Route("POST", "api/v1/users/session", true, r =>
            {
                var user = _users[r.Email];
                user["SessionCount"] = (int)user["SessionCount"] + 1;
                user["Utm"] = r.Json["Utm"];
                return Ok(new { TotalSessionCount = user["SessionCount"] });
            });
        }

        private void Route(string method, string path, bool needsToken, Func<Request, object> handle) =>
            _routes.Add((method, new Regex("^" + path + "$", RegexOptions.IgnoreCase), needsToken, handle));

        private static object Ok(object result = null) => new { Status = 0, Error = (string)null, Result = result };

        private static object Error(string error) => new { Status = 1, Error = error };

        #region catalogue

        private int PartSize => (int)_seed["PartSize"];

        private int PartsCount(Request r) => (ItemsOf(r).Count() + PartSize - 1) / PartSize;

        /// <summary>
        /// The items of the asked category and the categories below it, or all of them.
        /// </summary>
        private IEnumerable<JObject> ItemsOf(Request r)
        {
            var categoryId = r.Int("CategoryId");
            var categories = categoryId == null ? null : Subtree(categoryId.Value);
            return _items.Values.Where(i => categories == null || categories.Contains((int)i["CategoryId"])).OrderBy(i => (string)i["Id"], StringComparer.Ordinal);
        }

        private HashSet<int> Subtree(int categoryId)
        {
            var ids = new HashSet<int> { categoryId };
            while (_categories.Where(c => c["CategoryId"].Type == JTokenType.Integer && ids.Contains((int)c["CategoryId"])).Select(c => (int)c["Id"]).Where(ids.Add).ToList().Any())
            {
            }

            return ids;
        }

        private object GetCategories(Request r)
        {
            var parentId = r.Int("CategoryId");
            var query = r.Query["SearchQuery"];
            return Ok(_categories
                .Where(c => parentId == null || (int?)c["CategoryId"] == parentId)
                .Where(c => string.IsNullOrEmpty(query) || Contains(c, query))
                .Select(c => new JObject(c.Properties().Where(p => p.Name != "Tags")) { ["Score"] = string.IsNullOrEmpty(query) ? null : (double?)1 })
                .ToList());
        }

        private object CreateCategory(Request r)
        {
            var id = _nextId++;
            _categories.Add(new JObject { ["Id"] = id, ["Name"] = r.Form["Name"], ["EnglishName"] = r.Form["Name"], ["CategoryId"] = r.Int("CategoryId", r.Form) == 0 ? null : r.Int("CategoryId", r.Form), ["UserIndex"] = null, ["Type"] = 0, ["Tags"] = new JArray() });
            return Ok(id.ToString(CultureInfo.InvariantCulture));
        }

        private object GetUserGroups(Request r)
        {
            var all = string.Equals(r.Query["GetAllGroups"], "True", StringComparison.OrdinalIgnoreCase);
            var mine = _users[r.Email]["Groups"].Select(g => (int)g).ToList();
            return Ok(_seed["UserGroups"].Where(g => all || mine.Contains((int)g["Id"])));
        }

        private object GetNews(Request r)
        {
            var lastIndex = r.Int("lastIndex") ?? 0;
            var destination = r.Int("destination") ?? 0;
            var type = r.Int("type") ?? 99;
            var source = r.Query["utmSource"];
            return Ok(_seed["News"].Where(n =>
                (int)n["Index"] > lastIndex
                && (destination == 0 || (int)n["Destination"] == 0 || (int)n["Destination"] == destination)
                && (type == 99 || (int)n["Type"] == type)
                && (!n["Utms"].Any() || n["Utms"].Any(u => (string)u["Source"] == source))));
        }

        private object GetManifest(Request r)
        {
            var manifest = _seed["Manifests"].FirstOrDefault(m => (string)m["Name"] == r.Group("name"));
            return manifest == null
                ? new Reply(404)
                : new { Name = manifest["Name"], Url = BaseUrl + manifest["Url"], Updated = manifest["Updated"], HashSum = Md5(Encoding.UTF8.GetBytes(manifest.ToString())) };
        }

        private object SearchItems(Request r)
        {
            var query = r.Query["SearchQuery"];
            var colours = (r.Query.GetValues("ColorIndexes") ?? Array.Empty<string>()).Select(int.Parse).ToList();
            return Ok(ItemsOf(r)
                .Where(i => string.IsNullOrEmpty(query) || Contains(i, query))
                .Where(i => !colours.Any() || i["ColorIndexes"].Any(c => colours.Contains((int)c)))
                .Select(i => new { Id = i["Id"], Score = (double?)(string.IsNullOrEmpty(query) ? 1 : ((string)i["EnglishName"]).Length / (double)query.Length) })
                .ToList());
        }

        private static bool Contains(JObject entry, string query) =>
            new[] { "Name", "EnglishName" }.Any(name => ((string)entry[name] ?? "").IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0);

        private object ItemExists(Request r)
        {
            var item = _items.Values.FirstOrDefault(i => (string)i["Name"] == r.Query["modelName"] && (int)i["CategoryId"] == r.Int("categoryId"));
            return Ok(new { Id = item?["Id"], IsItemExist = item != null });
        }

        private object GetTags(Request r) => WithItem(r, item => Ok(new
        {
            ItemTags = item["Tags"].Select(t => new { Name = t, EnglishName = t }),
            CategoryTags = _categories.Where(c => (int)c["Id"] == (int)item["CategoryId"]).SelectMany(c => c["Tags"]).Select(t => new { Name = t, EnglishName = t })
        }));

        private object GetLink(Request r) => WithItem(r, item =>
        {
            if (Refusal(item, r.Email) is string refusal) return Error(refusal);
            var fillHash = string.Equals(r.Query["fillHash"], "True", StringComparison.OrdinalIgnoreCase);
            return Ok(new { Hash = fillHash ? Hash(item) : null, Link = $"{BaseUrl}files/{item["Id"]}.zip" });
        });

        private object WithItem(Request r, Func<JObject, object> handle) =>
            _items.TryGetValue(r.Group("id"), out var item) ? handle(item) : Error("Item not found");

        private bool IsOwned(JObject item, string email) =>
            email != null && ((string)item["CreatedBy"] == email || _purchases.Any(p => (string)p["Email"] == email && (string)p["ItemId"] == (string)item["Id"] && (bool)p["Paid"]));

        /// <summary>
        /// Why the user may not have the item, or null: a priced item must be owned, and a professional one owned
        /// or in a tariff with professional items that has not expired.
        /// </summary>
        private string Refusal(JObject item, string email)
        {
            if (IsOwned(item, email)) return null;
            if ((decimal?)item["Price"] > 0) return "The item is not bought";
            var subscription = _users[email]["Subscription"];
            return (bool?)item["IsProfessional"] == true && !((bool)subscription["Tariff"]["IsProAvailable"] && (DateTime)subscription["ExpiresAt"] > DateTime.UtcNow)
                ? "The tariff has no professional items"
                : null;
        }

        private JObject ItemView(JObject item, Request r)
        {
            var view = (JObject)item.DeepClone();
            view.Remove("ColorIndexes");
            view.Remove("Tags");
            view["IsOwned"] = IsOwned(item, r.Email);
            view["Url"] = _vendors.FirstOrDefault(v => (int)v["Id"] == (int)item["VendorId"])?["Url"];
            view["IsActive"] = item["IsActive"] ?? true;
            view["IsOnModeration"] = item["IsOnModeration"] ?? false;
            view["Version"] = item["Version"] ?? 1;
            view["Hash"] = Hash(item);
            view["Size"] = _archives.TryGetValue((string)item["Id"], out var archive) ? archive.Length : 0;
            view["ItemForm"] = item["ItemForm"] ?? 0;
            view["ItemMapping"] = item["ItemMapping"] ?? 1;
            foreach (JObject image in view["Images"])
            {
                image["SmallExt"] = ".png";
                image["LargeExt"] = ".png";
            }

            return view;
        }

        #endregion

        #region uploads, drops, votes, complaints

        /// <summary>
        /// The hash the item's data holds, else the one of its archive.
        /// </summary>
        private string Hash(JObject item) =>
            (string)item["Hash"] ?? (_archives.TryGetValue((string)item["Id"], out var archive) ? Md5(archive) : null);

        private static string UploadKey(string link) => link?.Split('/').Last() ?? "";

        private object CreateTempLink(Request r)
        {
            var key = Guid.NewGuid().ToString("N");
            _uploads[key] = null;
            return Ok($"{BaseUrl}uploads/{key}");
        }

        private object SaveItem(Request r, string id)
        {
            var fields = r.Parts.Where(p => p.FileName == null).ToLookup(p => p.Name, p => p.Text);
            JObject item = null;
            if (id != null && (!_items.TryGetValue(id, out item) || (string)item["CreatedBy"] != r.Email))
            {
                return new { Status = "error", Error = "Item not found" };
            }

            var link = fields["FileLink"].FirstOrDefault();
            byte[] model = null;
            if (link != null)
            {
                if (!_uploads.TryGetValue(UploadKey(link), out model) || model == null) return new { Status = "error", Error = "The model was not uploaded" };
                if (Md5(model) != fields["FileHash"].FirstOrDefault()) return new { Status = "error", Error = "The model's hash differs" };
                _uploads.Remove(UploadKey(link));
            }
            else if (item == null)
            {
                return new { Status = "error", Error = "No model" };
            }

            if (item == null)
            {
                id = Guid.NewGuid().ToString();
                item = _items[id] = new JObject { ["Id"] = id, ["CreatedAt"] = DateTime.UtcNow, ["CreatedBy"] = r.Email, ["Touches"] = 0, ["Images"] = new JArray(), ["Tags"] = new JArray(), ["ColorIndexes"] = new JArray(), ["ItemMaterials"] = new JArray() };
            }

            if (model != null) _archives[id] = model;

            foreach (var name in new[] { "Name", "EnglishName", "Description" }) if (fields[name].Any()) item[name] = fields[name].First();
            foreach (var name in new[] { "VendorId", "ItemType", "ItemForm", "ItemRender", "ItemMapping", "CategoryId", "Grade", "TrianglesNumber" }) if (fields[name].Any()) item[name] = int.Parse(fields[name].First(), CultureInfo.InvariantCulture);
            foreach (var name in new[] { "ForRegistered", "IsProfessional", "IsActive", "IsOnModeration" }) if (fields[name].Any()) item[name] = bool.Parse(fields[name].First());
            if (fields["Price"].Any()) item["Price"] = decimal.Parse(fields["Price"].First(), CultureInfo.InvariantCulture);
            if (fields["ItemMaterials"].Any() || fields["IsEmptyItemMaterials"].FirstOrDefault() == "True") item["ItemMaterials"] = new JArray(fields["ItemMaterials"].Select(int.Parse));
            if (fields["Tags"].Any() || fields["IsEmptyTags"].FirstOrDefault() == "True") item["Tags"] = new JArray(fields["Tags"]);
            item["Version"] = (int?)item["Version"] + 1 ?? 1;
            foreach (var image in r.Parts.Where(p => p.Name == "imageFile" && p.FileName != null)) _images[id] = ImageReply(image);
            AddImages(item, r.Parts.Where(p => p.Name == "additionalImageFiles"), false);
            _lastUpdateAt = DateTime.UtcNow;
            return new { Status = "ok", Result = ItemView(item, r) };
        }

        private object UploadItemData(Request r) => WithOwnItem(r, item =>
        {
            item["DataFiles"] = new JArray(((JArray)item["DataFiles"] ?? new JArray()).Concat(r.Parts.Where(p => p.FileName != null).Select(p => (JToken)p.FileName)));
            return new { Status = "ok", Result = ItemView(item, r) };
        });

        private object UpdateAdditionalImages(Request r) => WithOwnItem(r, item =>
        {
            AddImages(item, r.Parts.Where(p => p.FileName != null), true);
            return new { Status = "ok", Result = ItemView(item, r) };
        });

        private object WithOwnItem(Request r, Func<JObject, object> handle) =>
            _items.TryGetValue(r.Group("id"), out var item) && (string)item["CreatedBy"] == r.Email ? handle(item) : new { Status = "error", Error = "Item not found" };

        private void AddImages(JObject item, IEnumerable<Part> files, bool replace)
        {
            var images = replace ? new JArray() : (JArray)item["Images"];
            foreach (var file in files)
            {
                _images[_nextId.ToString(CultureInfo.InvariantCulture)] = ImageReply(file);
                images.Add(new JObject { ["Id"] = _nextId++, ["Sort"] = images.Count });
            }

            item["Images"] = images;
        }

        private static Reply ImageReply(Part file) => new Reply(file.Content, MimeMapping.GetMimeMapping(file.FileName));

        /// <summary>
        /// An uploaded image by its key (an item's id for its main image), the seed's PNG for an image of the seed.
        /// </summary>
        private object Image(string key, bool isSeed) =>
            _images.TryGetValue(key, out var image) ? image : isSeed ? new Reply(_png, "image/png") : new Reply(404);

        private object DeleteItem(Request r)
        {
            if (!_items.TryGetValue(r.Group("id"), out var item) || (string)item["CreatedBy"] != r.Email) return Error("Item not found");
            _items.Remove(r.Group("id"));
            _lastUpdateAt = DateTime.UtcNow;
            return Ok();
        }

        private object Drop(Request r)
        {
            if (!_items.TryGetValue(r.Query["id"] ?? "", out var item)) return Error("Item not found");
            if (Refusal(item, r.Email) is string refusal) return Error(refusal);
            var subscription = (JObject)_users[r.Email]["Subscription"];
            if ((int)subscription["Used"] >= ((int?)subscription["DailyDrops"] ?? (int?)subscription["TotalDrops"] ?? 0)) return Error("No drop is left");

            // a professional item that only the tariff gives is a paid drop, not a free one
            if (r.Group("kind") == "dropFree" && (bool?)item["IsProfessional"] == true && !IsOwned(item, r.Email)) return Error("Wrong kind of drop");
            subscription["Used"] = (int)subscription["Used"] + 1;
            subscription["TotalUsedDrops"] = (int)subscription["TotalUsedDrops"] + 1;
            item["Touches"] = (int)item["Touches"] + 1;
            return Ok(subscription);
        }

        private object Voting(string itemId, string email)
        {
            var votes = _votes.TryGetValue(itemId, out var found) ? found : new Dictionary<string, int>();
            return new { ItemId = itemId, Likes = votes.Values.Count(v => v > 0), Dislikes = votes.Values.Count(v => v < 0), Direction = email != null && votes.TryGetValue(email, out var own) ? own : 0 };
        }

        private object Vote(Request r) => WithItem(r, item =>
        {
            if (!_votes.TryGetValue(r.Group("id"), out var votes)) _votes[r.Group("id")] = votes = new Dictionary<string, int>();
            votes[r.Email] = Math.Sign((int)r.Json["Direction"]);
            return Ok(Voting(r.Group("id"), r.Email));
        });

        private object AddComplaint(Request r) => WithItem(r, item =>
        {
            var complaint = new JObject { ["Id"] = _nextId++, ["ItemId"] = item["Id"], ["UserId"] = UserId(r.Email), ["Type"] = r.Json["Type"], ["Description"] = r.Json["Description"] };
            _complaints.Add(complaint);
            return Ok(complaint);
        });

        #endregion

        #region collections

        private IEnumerable<JObject> VisibleCollections(string email) =>
            _collections.Where(c => (string)c["Owner"] == email || c["Readers"].Any(reader => (string)reader == email)).OrderBy(c => (int)c["Id"]);

        private JObject NewCollection(string email, string name, JArray items)
        {
            var collection = new JObject
            {
                ["Id"] = _nextId++, ["Name"] = name, ["IsFixed"] = false, ["CanBeShared"] = false, ["IsShareLocked"] = false, ["IsAddItemLocked"] = false,
                ["IsDeleteItemLocked"] = false, ["CreatedAt"] = DateTime.UtcNow, ["UpdatedAt"] = DateTime.UtcNow, ["Owner"] = email, ["Readers"] = new JArray(), ["Items"] = items
            };
            _collections.Add(collection);
            return collection;
        }

        private static JObject Touch(JObject collection)
        {
            collection["UpdatedAt"] = DateTime.UtcNow;
            return collection;
        }

        private JObject CollectionView(JObject collection)
        {
            var view = new JObject(collection.Properties().Where(p => p.Name != "Owner" && p.Name != "Readers"))
            {
                ["OwnerName"] = _users.TryGetValue((string)collection["Owner"], out var owner) ? owner["Name"] : null
            };
            return view;
        }

        /// <summary>
        /// The collection of the id that the user sees, or owns when <paramref name="own"/>; a 404 when there is none.
        /// </summary>
        private object WithCollection(Request r, bool own, Func<JObject, object> handle)
        {
            var collection = (own ? _collections.Where(c => (string)c["Owner"] == r.Email) : VisibleCollections(r.Email)).FirstOrDefault(c => (int)c["Id"] == r.IntGroup("id"));
            return collection == null ? new Reply(404, Error("Collection not found")) : handle(collection);
        }

        private object AddAccess(Request r)
        {
            var collection = _collections.FirstOrDefault(c => (int)c["Id"] == r.IntGroup("id") && (bool)c["CanBeShared"]);
            if (collection == null) return new Reply(404, Error("Collection not found"));
            if ((string)collection["Owner"] != r.Email && collection["Readers"].All(reader => (string)reader != r.Email)) ((JArray)collection["Readers"]).Add(r.Email);
            return Ok(CollectionView(collection));
        }

        private object DeleteAccess(Request r)
        {
            var collection = _collections.FirstOrDefault(c => (int)c["Id"] == r.IntGroup("id") && c["Readers"].Any(reader => (string)reader == r.Email));
            if (collection == null) return new Reply(404, Error("Collection not found"));
            ((JArray)collection["Readers"]).Where(reader => (string)reader == r.Email).ToList().ForEach(reader => reader.Remove());
            return Ok();
        }

        private object AddCollectionItem(Request r) => WithCollection(r, true, collection =>
        {
            if (!_items.ContainsKey(r.Group("item"))) return Error("Item not found");
            var items = (JArray)collection["Items"];
            if (items.All(i => (string)i["Id"] != r.Group("item"))) items.Add(new JObject { ["Id"] = r.Group("item"), ["CreatedAt"] = DateTime.UtcNow });
            var entry = (JObject)items.First(i => (string)i["Id"] == r.Group("item")).DeepClone();
            entry["Collection"] = CollectionView(Touch(collection));
            return Ok(entry);
        });

        private object DeleteCollectionItem(Request r) => WithCollection(r, true, collection =>
        {
            ((JArray)collection["Items"]).Where(i => (string)i["Id"] == r.Group("item")).ToList().ForEach(i => i.Remove());
            return Ok(CollectionView(Touch(collection)));
        });

        #endregion

        #region users and billing

        private void AddUser(JObject user)
        {
            user["Id"] = user["Id"] ?? Guid.NewGuid().ToString("N");
            user["SessionCount"] = 0;
            user["Balance"] = user["Balance"] ?? 0;
            user["Discount"] = user["Discount"] ?? 0;
            user["Groups"] = user["Groups"] ?? new JArray();
            user["Transactions"] = new JArray();
            user["Subscription"] = NewSubscription(1, 1);
            _users[(string)user["Email"]] = user;
        }

        private JObject NewSubscription(int tariffId, int tariffTermId)
        {
            var tariff = _seed["Tariffs"].First(t => (int)t["Id"] == tariffId);
            var term = tariff["TariffTerms"].First(t => (int)t["Id"] == tariffTermId);
            return new JObject
            {
                ["StartedAt"] = DateTime.UtcNow, ["ExpiresAt"] = DateTime.UtcNow.AddDays((int)term["Term"]), ["Tariff"] = tariff.DeepClone(),
                ["Used"] = 0, ["TotalDrops"] = term["TotalDrops"], ["DailyDrops"] = term["DailyDrops"], ["TotalUsedDrops"] = 0
            };
        }

        private string NewToken(string email)
        {
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = email;
            return token;
        }

        private string UserId(string email) => email != null && _users.TryGetValue(email, out var user) ? (string)user["Id"] : null;

        private object Register(Request r)
        {
            var email = (string)r.Json["Email"];
            if (string.IsNullOrWhiteSpace(email) || _users.ContainsKey(email)) return Error("The email is taken");
            AddUser(new JObject { ["Email"] = email, ["Name"] = r.Json["Name"], ["Password"] = r.Json["Password"], ["ClientLanguage"] = r.Json["ClientLanguage"] });
            return Ok(new { Email = email, Name = r.Json["Name"], AccessToken = NewToken(email) });
        }

        private object Properties(JObject user)
        {
            var groups = _seed["UserGroups"].Where(g => user["Groups"].Any(id => (int)id == (int)g["Id"])).Select(g => (string)g["Name"]).ToList();
            return new
            {
                Email = user["Email"], AccountId = user["Id"], Balance = user["Balance"], Commission = (decimal?)null, SessionCount = user["SessionCount"],
                DropCount = user["Subscription"]["TotalUsedDrops"], HasAdminRole = false, HasProUserRole = false, HasMarathonGroups = groups.Contains("Marathon"),
                HasProAccessGroups = false, ClientLanguage = user["ClientLanguage"], Utm = user["Utm"]
            };
        }

        private static object PublicProperties(JObject user) => new
        {
            Id = user["Id"], Name = user["Name"], PublicName = user["PublicName"], PublicAddress = user["PublicAddress"], PublicStatus = user["PublicStatus"],
            IconAvatarUrl = user["avatar"], SmallAvatarUrl = user["avatar"], LargeAvatarUrl = user["avatar"], CoverUrl = user["cover"]
        };

        private object Withdraw(Request r)
        {
            var user = _users[r.Email];
            var amount = (decimal)r.Json["Amount"];
            if (amount <= 0 || amount > (decimal)user["Balance"]) return Error("Not enough money");
            user["Balance"] = (decimal)user["Balance"] - amount;
            var transaction = new JObject { ["Id"] = _nextId++, ["Status"] = 0, ["Amount"] = amount, ["Commission"] = 0, ["FullPrice"] = amount, ["Currency"] = "RUB", ["CreatedAt"] = DateTime.UtcNow, ["Comment"] = r.Json["Comment"] };
            ((JArray)user["Transactions"]).Add(transaction);
            return Ok(transaction);
        }

        private object Purchase(Request r)
        {
            var ids = r.Query.AllKeys.Where(k => k != null && k.StartsWith("itemIds[", StringComparison.Ordinal)).Select(k => r.Query[k]).ToList();
            if (!ids.Any() || ids.Any(id => !_items.ContainsKey(id))) return Error("Unknown item");
            var key = Guid.NewGuid().ToString("N");
            foreach (var id in ids) _purchases.Add(new JObject { ["Email"] = r.Email, ["ItemId"] = id, ["CreatedAt"] = DateTime.UtcNow, ["Paid"] = false, ["Key"] = key });
            return Ok(new { Paid = false, ReturnUrl = $"{BaseUrl}pay/{key}" });
        }

        private object Subscribe(Request r)
        {
            var tariffId = r.Int("tariffId");
            var termId = r.Int("tariffTermId");
            if (!_seed["Tariffs"].Any(t => (int)t["Id"] == tariffId && t["TariffTerms"].Any(term => (int)term["Id"] == termId))) return Error("Unknown tariff");
            var key = Guid.NewGuid().ToString("N");
            _pendingSubscriptions.Add(new JObject { ["Email"] = r.Email, ["TariffId"] = tariffId, ["TariffTermId"] = termId });
            return Ok(new { Paid = false, IsFirst = !(bool)_users[r.Email]["Subscription"]["Tariff"]["IsExtendable"], ReturnUrl = $"{BaseUrl}pay/{key}" });
        }

        #endregion

        private static string Md5(byte[] data)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
        }

        private static byte[] Zip(Dictionary<string, byte[]> files)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var file in files)
                {
                    using var entry = zip.CreateEntry(file.Key).Open();
                    entry.Write(file.Value, 0, file.Value.Length);
                }
            }

            return stream.ToArray();
        }

        private sealed class Reply
        {
            public Reply(int status, object body = null)
            {
                Status = status;
                Body = body;
            }

            public Reply(byte[] bytes, string contentType)
            {
                Status = 200;
                Bytes = bytes;
                ContentType = contentType;
            }

            public int Status { get; }
            public object Body { get; }
            public byte[] Bytes { get; }
            public string ContentType { get; } = "application/json; charset=utf-8";
        }

        /// <summary>
        /// What a handler reads of a request.
        /// </summary>
        private sealed class Request
        {
            private readonly Lazy<JToken> _json;
            private readonly Lazy<List<Part>> _parts;

            public Request(HttpListenerRequest request)
            {
                Method = request.HttpMethod;
                Path = request.Url.AbsolutePath.TrimStart('/');
                Query = HttpUtility.ParseQueryString(request.Url.Query);
                Token = request.Headers["Authorization"]?.Replace("Bearer ", "");
                using (var body = new MemoryStream())
                {
                    request.InputStream.CopyTo(body);
                    Body = body.ToArray();
                }

                var contentType = request.ContentType ?? "";
                _json = new Lazy<JToken>(() => JToken.Parse(Encoding.UTF8.GetString(Body)));
                _parts = new Lazy<List<Part>>(() => Multipart.Parse(Body, contentType));
                Form = contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)
                    ? HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Body))
                    : new System.Collections.Specialized.NameValueCollection();
                if (contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var part in Parts.Where(p => p.FileName == null)) Form.Add(part.Name, part.Text);
                }
            }

            public string Method { get; }
            public string Path { get; }
            public System.Collections.Specialized.NameValueCollection Query { get; }
            public System.Collections.Specialized.NameValueCollection Form { get; }
            public byte[] Body { get; }
            public string Token { get; }
            public string Email { get; set; }
            public Match Match { get; set; }
            public JToken Json => _json.Value;
            public List<Part> Parts => _parts.Value;

            public string Group(string name) => Uri.UnescapeDataString(Match.Groups[name].Value);

            public int IntGroup(string name) => int.Parse(Group(name), CultureInfo.InvariantCulture);

            public int? Int(string name, System.Collections.Specialized.NameValueCollection values = null) =>
                int.TryParse((values ?? Query)[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : (int?)null;
        }
    }
}
