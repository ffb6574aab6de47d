/*
 * Drives BugReporter through Scene, by direct calls and by typed commands. Each test sends either
 * to a loopback SMTP server started for it or to a free port with nothing listening.
 * OpenBugReporter sets the SMTP host and port as environment variables, then builds the scene.
 * MakeModel also points persistentDataPath at a new temporary folder. The send test has the server
 * save each mail as a file and reads the files back with MimeKit to check bodies and attachments.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class BugReporterTests
{
    /// <summary>
    /// Binding port 0 lets the system choose an unused port, which is released at once. It is only
    /// likely to stay free until the test uses it.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A scene whose bug reporter sends to localhost at the given port, with the window open.
    static Scene OpenBugReporter(int port)
    {
        Environment.SetEnvironmentVariable("BUG_REPORT_SMTP_HOST", "localhost");
        Environment.SetEnvironmentVariable("BUG_REPORT_SMTP_PORT", port.ToString());
        ConvertTests.MakeModel();
        Scene scene = new Scene();
        scene.bugReporter.OpenBugReporter();
        return scene;
    }

    [Fact]
    public void OpenShowsTheWindowWithADefaultSubject()
    {
        Scene scene = OpenBugReporter(FreePort());
        BugReporter reporter = scene.bugReporter;
        Assert.StartsWith("Bug Report - ", reporter.SubjectField.text);
        Assert.Equal(string.Empty, reporter.MessageField.text);
        Assert.True(reporter.GameObject.activeSelf);
        Assert.Contains("ProcessorCount:", File.ReadAllText(Application.persistentDataPath + "/bug-characteristics.txt"));
        Assert.True(File.Exists(Application.persistentDataPath + "/bug-screenshot.png"));

        reporter.CloseBugReporter();
        Assert.False(reporter.GameObject.activeSelf);
    }

    [Fact]
    public void SendNeedsAMessageAndMailsTheReportWithTheChosenAttachments()
    {
        string mails = Directory.CreateTempSubdirectory().FullName;
        int port = FreePort();
        var server = MailStandIn.Start(mails, port);
        Scene scene = OpenBugReporter(port);
        // A send with the message still empty fails validation, sets the error text and leaves the
        // window open.
        scene.Command("send");
        Assert.Equal("Please enter both subject and message!", scene.bugReporter.ErrorTextField.text);
        Assert.True(scene.bugReporter.GameObject.activeSelf);
        scene.Command("subject Crash on load");
        scene.Command("message It stopped.");
        scene.Command("send");
        // The first good send closed the window. Reopening it gives the default subject again,
        // which is why one mail's body starts with "Bug Report - ".
        scene.Command("bug");
        scene.Command("message Again.");
        scene.Command("screenshot off");
        scene.Command("characteristics off");
        scene.Command("send");

        server.Shutdown();
        Assert.False(scene.bugReporter.GameObject.activeSelf);
        // Sorting by attachment count puts the second mail first, because both toggles were turned
        // off. The first mail, sent with both toggles at their default on, carries two
        // attachments.
        var messages = Directory.GetFiles(mails).Select(file => MimeKit.MimeMessage.Load(file)).OrderBy(message => message.Attachments.Count()).ToArray();
        Assert.Equal(2, messages.Length);
        Assert.StartsWith("Bug Report - ", messages[0].TextBody);
        Assert.Empty(messages[0].Attachments);
        // The body is the subject, two blank lines, then the message.
        Assert.Equal("Crash on load\n\n\nIt stopped.", messages[1].TextBody);
        Assert.Equal(new[] { "bug-characteristics.txt", "bug-screenshot.png" },
            messages[1].Attachments.Select(attachment => attachment.ContentDisposition.FileName).OrderBy(name => name));
    }

    [Fact]
    public void SendWithNoServerKeepsTheWindowOpen()
    {
        Scene scene = OpenBugReporter(FreePort());
        scene.Command("message Hello");
        scene.Command("send");

        // With nothing listening on the port the send fails, and the window stays open with the
        // error shown.
        Assert.Equal("Something wrong while sending email!", scene.bugReporter.ErrorTextField.text);
        Assert.True(scene.bugReporter.GameObject.activeSelf);
    }

    [Fact]
    public void OnlyACertificateWithoutErrorsIsAccepted()
    {
        // Nulls are passed for the sender, certificate and chain; only the policy-errors argument
        // differs between the two cases.
        Assert.True(BugReporter.ValidateServerCertificate(null, null, null, SslPolicyErrors.None));
        Assert.False(BugReporter.ValidateServerCertificate(null, null, null, SslPolicyErrors.RemoteCertificateNameMismatch));
    }
}
