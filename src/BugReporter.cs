using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to create a bug reporter
/// </summary>
public class BugReporter : MonoBehaviour
{
    // Public
    public GameObject GameObject;
    public Text ErrorTextField;
    public InputField SubjectField;
    public InputField MessageField;
    public Toggle SendScreenshotToggle;
    public Toggle SendCharacteristicsToggle;

    // Private
    private string _ScreenshotLocation;
    private string _CharacteristicsLocation;

    #region MonoBehaviour Functions

    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Start()
    {
        // Start sets these paths. OpenBugReporter and SendBugReport depend on them, so neither
        // should run before Start.
        _ScreenshotLocation = Application.persistentDataPath + "/bug-screenshot.png";
        _CharacteristicsLocation = Application.persistentDataPath + "/bug-characteristics.txt";
    }
    
    #endregion MonoBehaviour Functions

    #region Public Functions

    /// <summary>
    /// Open bug reporter window to send information about crash
    /// </summary>
    public void OpenBugReporter()
    {
        ErrorTextField.text = string.Empty;

        // Delete screenshot file if exist
        if (System.IO.File.Exists(_ScreenshotLocation))
        {
            System.IO.File.Delete(_ScreenshotLocation);
        }
        // The old file is deleted first so that a stale screenshot from an earlier report cannot
        // be attached. The capture is not finished when this call returns, so the file may still
        // be missing if the user sends at once.
        Application.CaptureScreenshot(_ScreenshotLocation);

        // Delete characteristics file if exist
        if (System.IO.File.Exists(_CharacteristicsLocation))
        {
            System.IO.File.Delete(_CharacteristicsLocation);
        }
        // The old characteristics file is deleted first so that this call always writes a fresh
        // snapshot for the current session.
        CreateInformation();

        // This default subject is shown to the user for editing. Before sending it only has to be
        // non-empty.
        SubjectField.text = "Bug Report - " + SystemInfo.operatingSystem;
        MessageField.text = string.Empty;

        // Active bug reporter window
        GameObject.SetActive(true);
    }

    /// <summary>
    /// Close bug reporter window
    /// </summary>
    public void CloseBugReporter()
    {
        // Disable bug reporter window
        GameObject.SetActive(false);
    }

    /// <summary>
    /// Send email with bug crash details
    /// </summary>
    public void SendBugReport()
    {
        ErrorTextField.text = string.Empty;
        // An empty subject or empty message blocks sending completely. A value made only of spaces
        // still passes, because only the empty string is rejected.
        if (SubjectField.text != string.Empty && MessageField.text != string.Empty)
        {
            // Prepare email client settings
            System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient();
            smtpClient.Host = Environment.GetEnvironmentVariable("BUG_REPORT_SMTP_HOST") ?? "smtp.sendgrid.net";
            smtpClient.Port = int.Parse(Environment.GetEnvironmentVariable("BUG_REPORT_SMTP_PORT") ?? "587");
            smtpClient.EnableSsl = true;
            smtpClient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
            smtpClient.UseDefaultCredentials = false;
            smtpClient.Credentials = new System.Net.NetworkCredential("SMTP_USERNAME", "SMTP_PASSWORD");

            // Prepare email message
            System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage();

            System.Net.Mail.MailAddress mailAddress = new System.Net.Mail.MailAddress("support_editor@support.example");
            mailMessage.From = mailAddress;
            mailMessage.Subject = "Valnorix Bug Report (FBX to ZF3D file converter)";
            mailMessage.IsBodyHtml = false;
            // The user's subject field goes into the body because the mail subject is a fixed
            // product string. The three newlines separate the subject from the message text.
            mailMessage.Body = SubjectField.text + "\n\n\n" + MessageField.text;
            mailMessage.To.Add("crash.reporter@reports.example");

            // Add screenshot attachment if exist and toggle is set
            if (SendScreenshotToggle.isOn && System.IO.File.Exists(_ScreenshotLocation))
            {
                System.Net.Mail.Attachment attachmentScreenshot = new System.Net.Mail.Attachment(_ScreenshotLocation, System.Net.Mime.MediaTypeNames.Application.Octet);
                // Add time stamp information for the file
                System.Net.Mime.ContentDisposition disposition = attachmentScreenshot.ContentDisposition;
                // The file's timestamps, name and length are copied into the Content-Disposition
                // header so the receiver sees the original file details.
                disposition.CreationDate = System.IO.File.GetCreationTime(_ScreenshotLocation);
                disposition.ModificationDate = System.IO.File.GetLastWriteTime(_ScreenshotLocation);
                disposition.ReadDate = System.IO.File.GetLastAccessTime(_ScreenshotLocation);
                disposition.FileName = System.IO.Path.GetFileName(_ScreenshotLocation);
                disposition.Size = new System.IO.FileInfo(_ScreenshotLocation).Length;
                disposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;
                // Add attachment to email
                mailMessage.Attachments.Add(attachmentScreenshot);
            }
            else if (!System.IO.File.Exists(_ScreenshotLocation))
            {
                Debug.Log("Screenshot file not exist");
            }

            // Add characteristics attachment if exist and toggle is set
            if (SendCharacteristicsToggle.isOn && System.IO.File.Exists(_CharacteristicsLocation))
            {
                System.Net.Mail.Attachment attachmentCharacteristics = new System.Net.Mail.Attachment(_CharacteristicsLocation, System.Net.Mime.MediaTypeNames.Application.Octet);
                // Add time stamp information for the file
                System.Net.Mime.ContentDisposition disposition = attachmentCharacteristics.ContentDisposition;
                disposition.CreationDate = System.IO.File.GetCreationTime(_CharacteristicsLocation);
                disposition.ModificationDate = System.IO.File.GetLastWriteTime(_CharacteristicsLocation);
                disposition.ReadDate = System.IO.File.GetLastAccessTime(_CharacteristicsLocation);
                disposition.FileName = System.IO.Path.GetFileName(_CharacteristicsLocation);
                disposition.Size = new System.IO.FileInfo(_CharacteristicsLocation).Length;
                disposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;
                // Add attachment to email
                mailMessage.Attachments.Add(attachmentCharacteristics);
            }

            // Setup server certificate validation 
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

            // Any exception from Send lands here, and the window stays open so the user can read
            // the error and try again. On either path the message and its attachments are disposed,
            // which closes the attached files.
            try
            {
                smtpClient.Send(mailMessage);
                CloseBugReporter();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                ErrorTextField.text = "Something wrong while sending email!";
            }
            finally
            {
                mailMessage.Dispose();
            }
        }
        else
        {
            ErrorTextField.text = "Please enter both subject and message!";
        }
    }

    /// <summary>
    /// This callback will be executed once server send certificate. 
    /// Return 'true' when certificate successfully validated.
    /// </summary>
    public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        // Accepts the server certificate only when the TLS handshake reports no policy errors. A
        // name mismatch, an untrusted chain or a missing certificate makes the send fail instead
        // of going through.
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    #endregion Public Functions
    
    #region Private Functions

    /// <summary>
    /// Create characteristics data about computer for bug reporter
    /// </summary>
    private void CreateInformation()
    {
        List<string> list = new List<string>();
        System.Text.StringBuilder appender = new System.Text.StringBuilder(string.Empty);
        appender.AppendFormat("Operation System:  {0}\n", Environment.OSVersion);
        appender.AppendFormat("ProcessorCount:  {0}\n", Environment.ProcessorCount);
        appender.AppendFormat("SystemDirectory:  {0}\n", Environment.GetFolderPath(Environment.SpecialFolder.System));
        appender.AppendFormat("UserDomainName:  {0}\n", Environment.UserDomainName);
        appender.AppendFormat("UserName: {0}\n", Environment.UserName);
        // DriveInfo.TotalSize and AvailableFreeSpace throw IOException when a drive is not ready,
        // for example an empty optical drive, so such drives are left out.
        System.IO.DriveInfo[] allDrives = System.IO.DriveInfo.GetDrives();
        foreach (System.IO.DriveInfo drive in allDrives)
        {
            if (!drive.IsReady)
                continue;
            appender.AppendFormat("\t Drive: {0}\n\t\t VolumeLabel: {1}\n\t\t DriveType: {2}\n\t\t DriveFormat: {3}\n\t\t TotalSize: {4}\n\t\t AvailableFreeSpace: {5}\n", drive.Name, drive.VolumeLabel, drive.DriveType, drive.DriveFormat, drive.TotalSize, drive.AvailableFreeSpace);
        }
        // All the text goes in as a single entry, so WriteAllLines writes it once with one
        // trailing line break, and it overwrites any existing file.
        list.Add(appender.ToString());
        System.IO.File.WriteAllLines(_CharacteristicsLocation, list.ToArray());
    }

    #endregion Private Functions
}
