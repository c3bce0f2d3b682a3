// Stand-in for the Order Status Service (OSS) that hands out platform certificates: the OAuth 2.0
// token call and the certificate call, answered from <folder>/oss:
//   oss/client.json                 {"clientId": "...", "clientSecret": "..."}: the one client it accepts
//   oss/<productNumber>/<serial>/*  a device's certificate files, sent zipped as its package
//   oss/po/<purchaseOrder>.txt      the devices of a purchase order, one "serial;productNumber" a line
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

static class OssService
{
    private static readonly ConcurrentDictionary<string, bool> Tokens = new();

    public static void Map(WebApplication app, string root)
    {
        var folder = Path.Combine(root, "oss");

        app.MapPost("/oauth/v1/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (form["grant_type"] != "client_credentials")
            {
                return Results.Json(new { error = "unsupported_grant_type" }, statusCode: 400);
            }

            var client = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "client.json")))!;
            if (form["client_id"] != (string)client["clientId"] || form["client_secret"] != (string)client["clientSecret"])
            {
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);
            }

            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            Tokens[token] = true;
            // Tokens stay valid for the life of the process and are never checked against the
            // expires_in sent here. An OAuth 2.0 server stops accepting a token once that lifetime
            // has passed.
            return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
        });

        app.MapPost("/api/v1/platformCerts", async (HttpRequest request) =>
        {
            var authorization = request.Headers.Authorization.ToString();
            if (!authorization.StartsWith("Bearer ") || !Tokens.ContainsKey(authorization[7..]))
            {
                return Results.Json(new { error = "invalid_token" }, statusCode: 401);
            }

            JsonNode body;
            try
            {
                body = await JsonNode.ParseAsync(request.Body);
            }
            catch (JsonException)
            {
                return Results.Json(new { error = "invalid_request" }, statusCode: 400);
            }

            IEnumerable<(string Serial, string Product)> devices;
            if (body?["po"] is JsonNode po)
            {
                var list = Path.Combine(folder, "po", Path.GetFileName((string)po) + ".txt");
                devices = File.Exists(list)
                    ? File.ReadAllLines(list).Where(l => l.Contains(';')).Select(l => (l.Split(';')[0].Trim(), l.Split(';')[1].Trim()))
                    : [];
            }
            else if (body?["serials"] is JsonArray serials)
            {
                devices = serials.Select(s => ((string)s?["serialNumber"] ?? "", (string)s?["productNumber"] ?? ""));
            }
            else
            {
                return Results.Json(new { error = "invalid_request" }, statusCode: 400);
            }

            return Results.Json(new { data = devices.Select(d => Package(folder, d.Serial, d.Product)).ToArray() });
        });
    }

    /// <summary>The device's entry: its files zipped and base64 encoded, or no package when it has none.</summary>
    private static object Package(string folder, string serial, string product)
    {
        var files = Path.Combine(folder, Path.GetFileName(product), Path.GetFileName(serial));
        if (serial.Length == 0 || product.Length == 0 || !Directory.Exists(files) || Directory.GetFiles(files).Length == 0)
        {
            return new { serialNumber = serial, productNumber = product, status = "NotFound", certificatePackage = (string)null };
        }

        using var zip = new MemoryStream();
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
        {
            foreach (var file in Directory.GetFiles(files))
            {
                archive.CreateEntryFromFile(file, Path.GetFileName(file));
            }
        }

        return new { serialNumber = serial, productNumber = product, status = "Available", certificatePackage = Convert.ToBase64String(zip.ToArray()) };
    }
}
