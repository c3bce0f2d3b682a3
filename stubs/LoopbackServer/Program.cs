// Stand-in for the vendor's web sites (dock firmware index, per-model XML, softpaqs, WMI provider
// index, certificates and CRLs): serves the files of a folder on 127.0.0.1, so the code's site URLs
// can be pointed here, and answers the OSS token and certificate calls (OssService.cs).
// Usage: LoopbackServer <folder> [port]   (port 8080 by default)
using Microsoft.Extensions.FileProviders;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: LoopbackServer <folder> [port]");
    return 2;
}

var root = Path.GetFullPath(args[0]);
var port = args.Length > 1 ? int.Parse(args[1]) : 8080;
var app = WebApplication.Create();
app.Urls.Add($"http://127.0.0.1:{port}");

// Routes of the stand-in services go here; everything else is a file under the folder.
OssService.Map(app, root);

app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(root), ServeUnknownFileTypes = true });
app.Run();
return 0;
