// Stand-in for the shop's catalogue web service (it can't be had here): answers the requests the
// app makes (the routes mapped in CatalogServer.Build) from the seed data in data.json, doing the
// real work on it. Changes stay in memory; uploads go to a folder outside the checkout.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

var app = CatalogServer.Build(args);
app.Run();

public class User
{
    public string Name { get; set; }
    public string Password { get; set; }
}

public class Stone
{
    public string STNNAME { get; set; }
    public decimal STNPCS { get; set; }
    public decimal STNWT { get; set; }
    public decimal STNRATE { get; set; }
    public decimal STNAMT { get; set; }
}

public class Tag
{
    public string TAGNO { get; set; }
    public int ITEMID { get; set; }
    public int? SUBITEMID { get; set; }
    public string COSTID { get; set; }
    public int? DESIGNERID { get; set; }
    public string STATUS { get; set; }
    public string SALESDATE { get; set; }
    public int? PCS { get; set; }
    public decimal? GRSWT { get; set; }
    public decimal? NETWT { get; set; }
    public decimal? RATE { get; set; }
    public decimal? TOUCH { get; set; }
    public decimal? WASTAGE { get; set; }
    public decimal? MCHARGE { get; set; }
    public decimal? GRSAMOUNT { get; set; }
    public decimal? TAX { get; set; }
    public decimal? SALEVALUE { get; set; }
    public string PCTFILE { get; set; }
    public string QRKEY { get; set; }
    public string LOTNO { get; set; }
    public List<Stone> STONES { get; set; } = new List<Stone>();
}

public class SeedData
{
    public List<User> Users { get; set; }
    public Dictionary<string, string> SoftControls { get; set; }
    public JsonObject Master { get; set; }
    public List<Tag> Tags { get; set; }
}

/// <summary>The app's SPREQUEST: every filter a string, null or empty for all.</summary>
public class SpRequest
{
    public string COST { get; set; }
    public string METALID { get; set; }
    public string ITEMID { get; set; }
    public string SUBITEMID { get; set; }
    public string TAGNO { get; set; }
    public string DESIGNER { get; set; }
    public string FROMNETWT { get; set; }
    public string TONETWT { get; set; }
    public string STATUS { get; set; }
    public string FROMDATE { get; set; }
    public string TODATE { get; set; }
}

public static class CatalogServer
{
    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { PropertyNamingPolicy = null };

    /// <summary>The server on the address given with --urls; --uploads (or DALRITIX_UPLOADS) names the upload folder, else a new temporary one.</summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();

        var seed = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        var uploads = builder.Configuration["uploads"] ?? Environment.GetEnvironmentVariable("DALRITIX_UPLOADS") ?? Path.Combine(Path.GetTempPath(), "dalritix-uploads-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(uploads);
        foreach (var picture in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "uploads")))
        {
            var target = Path.Combine(uploads, Path.GetFileName(picture));
            if (!File.Exists(target)) File.Copy(picture, target);
        }
        var items = seed.Master["ITEMMASTs"].AsArray();
        string ItemField(int itemId, string field) => items.FirstOrDefault(i => (int)i["ITEMID"] == itemId)?[field]?.ToString();
        string SubItemName(int? subItemId) => seed.Master["SUBITEMMASTs"].AsArray().FirstOrDefault(s => (int)s["SUBITEMID"] == subItemId)?["SUBITEMNAME"]?.ToString();
        string DesignerName(int? designerId) => seed.Master["NEWSDESIGNERs"].AsArray().FirstOrDefault(d => (int)d["DESIGNERID"] == designerId)?["DESIGNERNAME"]?.ToString();
        string Q(HttpRequest request, string key) => request.Query[key].ToString();
        IResult Json(object value) => Results.Json(value, Plain);
        Tag FindTag(string itemId, string tagNo) => seed.Tags.FirstOrDefault(t => t.ITEMID.ToString() == itemId && string.Equals(t.TAGNO, tagNo, StringComparison.OrdinalIgnoreCase));
        object QrAnswer(Tag tag) => new[] { new { itemid = tag?.ITEMID.ToString() ?? "", tagno = tag?.TAGNO ?? "" } };
        object Result(Tag t) => new
        {
            t.TAGNO, ITEM = ItemField(t.ITEMID, "ITEMNAME"), SUBITEM = SubItemName(t.SUBITEMID), METAL = ItemField(t.ITEMID, "METALID"),
            t.SALESDATE, t.ITEMID, t.SUBITEMID, t.PCS, t.GRSWT, t.NETWT, t.RATE, t.WASTAGE, t.MCHARGE, t.GRSAMOUNT,
            STONEAMT = t.STONES.Sum(s => s.STNAMT), STNPCS = (int)t.STONES.Sum(s => s.STNPCS), STNWT = t.STONES.Sum(s => s.STNWT),
            t.TAX, t.SALEVALUE, t.TOUCH, PCTFILE = t.PCTFILE ?? "", t.COSTID, DESIGNERNAME = DesignerName(t.DESIGNERID), t.STATUS,
        };

        var api = app.MapGroup("/cattest");
        api.MapGet("/Usermaster/getusername", () => Json(seed.Users.Select(u => u.Name)));
        api.MapGet("/UserMaster/CheckUname", (HttpRequest r) => Json(seed.Users.Any(u => u.Name == Q(r, "Uname")) ? "1" : "0"));
        api.MapGet("/Usermaster/Login", (HttpRequest r) => Json(seed.Users.Any(u => u.Name == Q(r, "Uname") && u.Password == Q(r, "pwd")) ? "1" : "0"));
        api.MapGet("/Global/GetSoftControl", (HttpRequest r) => Json(seed.SoftControls.GetValueOrDefault(Q(r, "CTL"), "")));
        api.MapGet("/Global/UpdateAppVersion", (HttpRequest r) => Json(seed.SoftControls[Q(r, "CTL")] = Q(r, "appversion")));
        api.MapGet("/Global/GETDET", () => Results.Text(seed.Master.ToJsonString(), "application/json"));
        api.MapPost("/GLOBAL/SPVALUE", (SpRequest f) =>
        {
            bool All(string filter) => string.IsNullOrEmpty(filter);
            decimal? Number(string text) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var n) ? n : null;
            DateTime? Date(string text) => DateTime.TryParseExact(text, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
            var status = (f.STATUS ?? "").ToUpperInvariant();
            var found = seed.Tags.Where(t =>
                (All(f.COST) || t.COSTID == f.COST)
                && (All(f.METALID) || ItemField(t.ITEMID, "METALID") == f.METALID)
                && (All(f.ITEMID) || t.ITEMID.ToString() == f.ITEMID)
                && (All(f.SUBITEMID) || t.SUBITEMID?.ToString() == f.SUBITEMID)
                && (All(f.TAGNO) || string.Equals(t.TAGNO, f.TAGNO, StringComparison.OrdinalIgnoreCase))
                && (All(f.DESIGNER) || t.DESIGNERID?.ToString() == f.DESIGNER)
                && (Number(f.FROMNETWT) is not decimal from || t.NETWT >= from)
                && (Number(f.TONETWT) is not decimal to || t.NETWT <= to)
                && (status != "LIVE" && status != "SOLD" || t.STATUS == status)
                && (Date(f.FROMDATE) is not DateTime fromDate || Date(t.SALESDATE) >= fromDate)
                && (Date(f.TODATE) is not DateTime toDate || Date(t.SALESDATE) <= toDate));
            return Json(found.Select(Result).ToList());
        });
        app.MapMethods("/catalog/uploads/{name}", new[] { "GET", "HEAD" }, (string name) =>
        {
            var path = Path.Combine(uploads, Path.GetFileName(name));
            return File.Exists(path) ? Results.File(path, "image/" + Path.GetExtension(path).TrimStart('.')) : Results.NotFound();
        });
        api.MapGet("/USERMASTER/GETSTONE", (HttpRequest r) => Json(FindTag(Q(r, "Itemid"), Q(r, "Tagno"))?.STONES ?? new List<Stone>()));
        api.MapGet("/USERMASTER/CHECKQRTAGKEY", (HttpRequest r) => Json(QrAnswer(seed.Tags.FirstOrDefault(t => t.QRKEY == Q(r, "QRTAGKEY")))));
        api.MapGet("/USERMASTER/CHECKQR", (HttpRequest r) => Json(QrAnswer(FindTag(Q(r, "QRITEMID"), Q(r, "QRTAGNO")))));
        api.MapGet("/USERMASTER/GETLOTNO", (HttpRequest r) => Json(seed.Tags.FirstOrDefault(t => string.Equals(t.TAGNO, Q(r, "TAGNO"), StringComparison.OrdinalIgnoreCase))?.LOTNO ?? ""));
        api.MapPost("/api/Files/Upload", async (HttpRequest r) =>
        {
            var file = (await r.ReadFormAsync()).Files["file"];
            if (file == null) return Results.BadRequest();
            var name = Path.GetFileName(file.FileName);
            using (var saved = File.Create(Path.Combine(uploads, name)))
                await file.CopyToAsync(saved);
            return Json("catalog/uploads/" + name);
        });
        api.MapPost("/USERMASTER/UPDATEIMAGE", (HttpRequest r) =>
        {
            var tag = FindTag(Q(r, "ITEMID"), Q(r, "TAGNO"));
            if (tag == null) return Results.NotFound();
            tag.PCTFILE = Q(r, "Filename");
            return Json("1");
        });
        return app;
    }
}
