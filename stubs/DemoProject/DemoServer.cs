// Replacement of the app's web server (DemoProject), which cannot be had here. It serves the eight addresses
// that JsonAnalysis posts to, on 127.0.0.1 at the port it is given (default 8080), each answer computed from
// data.json for the form fields sent: {"msg":…,"data":…}, msg 无数据 when there is nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class DemoServer
{
    static readonly JsonSerializerOptions unescaped = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        WebApplication app = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
        Console.WriteLine("DemoProject listening on " + app.Urls.First());
        app.WaitForShutdown();
    }

    // Port 0 takes a free one; app.Urls tells which.
    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();

        JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        IEnumerable<JsonNode> Table(string name) { return data[name].AsArray(); }
        JsonNode Row(string table, string key, string id) { return Table(table).First(r => (string)r[key] == id); }
        bool Has(JsonNode row, string field) { return ((string)row[field]).Trim() != string.Empty; }
        IEnumerable<JsonNode> Newest(IEnumerable<JsonNode> rows) { return rows.OrderByDescending(r => (string)r["updateDate"]); }
        // A row with its author's name and head portrait.
        JsonNode WithUser(JsonNode row)
        {
            JsonObject view = row.DeepClone().AsObject();
            JsonNode user = Row("users", "userId", (string)row["userId"]);
            view["userName"] = user["userName"].DeepClone();
            view["headUrl"] = user["headUrl"].DeepClone();
            return view;
        }

        void Map(string path, string listName, Func<IFormCollection, IEnumerable<JsonNode>> query)
        {
            app.MapPost("/DemoProject/" + path, async (HttpRequest request) =>
            {
                JsonArray list = new JsonArray(query(await request.ReadFormAsync()).ToArray());
                JsonObject answer = new JsonObject
                {
                    ["msg"] = list.Count > 0 ? "成功" : "无数据",
                    ["data"] = listName == null ? list : new JsonObject { [listName] = list }
                };
                return Results.Content(answer.ToJsonString(unescaped), "application/json; charset=utf-8");
            });
        }

        Map("dynamic/getOverDynamicInfo.do", null, form => Newest(Table("dynamics")).Select(WithUser));
        Map("artic/getNewOverViewArtic.do", null, form => Newest(Table("artics").Where(a => Has(a, "overViewFileName"))).Select(WithUser));
        Map("artic/getNewVideoArtic.do", null, form => Newest(Table("artics").Where(a => Has(a, "videoFileName"))).Select(WithUser));
        Map("artic/getCollectArtic.do", null, form => Table("collections").Where(c => (string)c["userId"] == form["userId"])
            .Select(c => WithUser(Row("artics", "articId", (string)c["articId"]))));
        Map("follow/getMyFollowWiki.do", null, form => Table("follows").Where(f => (string)f["userId"] == form["userId"])
            .Select(f => Row("wikis", "wikiId", (string)f["wikiId"]).DeepClone()));
        Map("wiki/getAllWiki.do", "wikiList", form => Table("wikis").Select(w => w.DeepClone()));
        Map("artic/getArticByWiki.do", "articList", form => Table("artics").Where(a => (string)a["wikiId"] == form["wikiId"]).Select(WithUser));
        Map("artic/getUserCreateArticsByEnclosure.do", null, form => Newest(Table("artics")
            .Where(a => (string)a["userId"] == form["userId"] && (string)a["enclosureType"] == form["enclosureType"])).Select(WithUser));

        app.Start();
        return app;
    }
}
