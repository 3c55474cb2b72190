// Stand-in for the studio's mail server, which is not here: a small SMTP server on 127.0.0.1:587 with STARTTLS,
// on a self-signed certificate that it makes when it starts, built on the SmtpServer package. It prints each mail.
using System.Buffers;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using UnityEngine;

public class MailServer : MessageStore
{
    static X509Certificate2 certificate;

    // Starts it once, points the game's mail at it and trusts its certificate, and no other.
    public static void Start()
    {
        PlayerPrefs.SetString("smtp_host", "localhost");
        if (certificate != null) return;
        using var key = RSA.Create(2048);
        certificate = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddYears(1));
        ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert.GetCertHashString() == certificate.GetCertHashString();
        var options = new SmtpServerOptionsBuilder().ServerName("localhost")
            .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, 587)).Certificate(certificate)).Build();
        var services = new SmtpServer.ComponentModel.ServiceProvider();
        services.Add(new MailServer());
        _ = new SmtpServer.SmtpServer(options, services).StartAsync(CancellationToken.None);
    }

    public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        Console.WriteLine($"mail from {transaction.From.User}@{transaction.From.Host} to {string.Join(", ", transaction.To.Select(t => t.User + "@" + t.Host))}");
        Console.WriteLine(Encoding.UTF8.GetString(buffer));
        return Task.FromResult(SmtpResponse.Ok);
    }
}
