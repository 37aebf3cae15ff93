// The one web app that hosts every stand-in: https with a certificate made in memory, CORS open.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class BackendApp
{
    /// <summary>Builds the app listening on https://localhost:{port}; port 0 listens on a free port of
    /// 127.0.0.1 (after StartAsync, <c>app.Urls</c> holds the address).</summary>
    public static WebApplication Create(string[] args, int port)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddCors();
        builder.Services.AddSingleton<Users>();
        var cert = SelfSignedCert();
        builder.WebHost.ConfigureKestrel(k =>
        {
            if (port == 0) k.Listen(IPAddress.Loopback, 0, o => o.UseHttps(cert));
            else k.ListenLocalhost(port, o => o.UseHttps(cert));
        });
        var app = builder.Build();
        app.UseCors(p => p.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod().WithExposedHeaders(Blobs.ExposedHeaders));

        // each stand-in file maps its endpoints here
        SignIn.Map(app);
        Api.Map(app);
        Devices.Map(app);
        Modems.Map(app);
        Plans.Map(app);
        Subscriptions.Map(app);
        Zuora.Map(app);
        Blobs.Map(app);
        Geocoding.Map(app);
        Gallery.Map(app);
        Account.Map(app);
        Upload.Map(app);
        return app;
    }

    static X509Certificate2 SelfSignedCert()
    {
        using var rsa = RSA.Create(2048);
        var req = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var san = new SubjectAlternativeNameBuilder();
        san.AddDnsName("localhost");
        san.AddIpAddress(IPAddress.Loopback);
        req.CertificateExtensions.Add(san.Build());
        return req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    }
}
