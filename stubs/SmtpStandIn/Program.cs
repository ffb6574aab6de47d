// Stand-in for the mail server that BugReporter sends its reports to: an SMTP server on loopback,
// built on the SmtpServer package, with STARTTLS from the self-signed "localhost" certificate
// beside it (trust/localhost.pem, which SSL_CERT_DIR must list). It asks for no AUTH and saves
// each message it receives as a .eml file in the folder it is given.
// Start: dotnet run --project stubs/SmtpStandIn -- FOLDER [PORT]
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

public class MailStandIn : MessageStore
{
    readonly string folder;

    MailStandIn(string folder) { this.folder = folder; }

    public static SmtpServer.SmtpServer Start(string folder, int port)
    {
        Directory.CreateDirectory(folder);
        X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12FromFile(Path.Combine(AppContext.BaseDirectory, "localhost.pfx"), null);
        ISmtpServerOptions options = new SmtpServerOptionsBuilder()
            .ServerName("localhost")
            .Endpoint(endpoint => endpoint.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(certificate))
            .Build();
        var services = new SmtpServer.ComponentModel.ServiceProvider();
        services.Add(new MailStandIn(folder));
        var server = new SmtpServer.SmtpServer(options, services);
        server.StartAsync(CancellationToken.None);
        return server;
    }

    public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        await File.WriteAllBytesAsync(Path.Combine(folder, Guid.NewGuid() + ".eml"), buffer.ToArray(), cancellationToken);
        return SmtpResponse.Ok;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 1 ? int.Parse(args[1]) : 2525;
        Start(args[0], port);
        Console.WriteLine("SMTP stand-in on localhost:" + port + ", saving to " + Path.GetFullPath(args[0]));
        Thread.Sleep(Timeout.Infinite);
    }
}
