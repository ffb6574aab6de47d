/*
 * Keeps a running text log of every Unity log message. When an exception is logged in a built
 * player, it writes an XML crash report with the current import settings and a screenshot,
 * launches a bundled reporter app and shows an error dialog. The handler is attached in Start and
 * detached in OnDestroy, so messages logged before Start are not captured. Both output paths are
 * fixed under persistentDataPath in Awake, before any log handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Xml;
using System;
using System.Diagnostics;

public class CrashReporter : MonoBehaviour {

    public ImportController importController;

    string screenshotPath;
    string xmlPath;

	string debugText = string.Empty;

    void Awake()
    {
       
        screenshotPath = Application.persistentDataPath + "/CrashReporter/data/screenshot.png";
        xmlPath = Application.persistentDataPath + "/CrashReporter/data/crash_report.xml";
        
    }

    void Start()
    {
        Application.logMessageReceived += CaptureLog;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= CaptureLog;
    }

    void CaptureLog(string condition, string stacktrace, LogType type)
    {

        // New entries are prepended, so the log reads newest first and keeps growing for the
        // lifetime of the object.
        debugText = "TYPE: " + type.ToString() + "; TIME: " + Time.realtimeSinceStartup.ToString() + "; CONDITION: " + condition + "\r\n STACKTRACE: " + stacktrace + "\r\n ------------------ \r\n" + debugText;
        // Check for LogType.Exception
        if(type == LogType.Exception && !Application.isEditor)
        {
            SomethingReallyBadHappened(type.ToString());
        }

    }

    void SomethingReallyBadHappened(string type)
    {

		// Each import setting from the controller is passed through JsonUtility.ToJson before it
		// is added to the report text.
		string fbxDir = JsonUtility.ToJson(importController.FBXDir, true);
		string fbxFile = JsonUtility.ToJson(importController.FBXFile, true);
		string outDir = JsonUtility.ToJson(importController.outDir, true);
		string outFile = JsonUtility.ToJson(importController.outFile, true);
		string texDir = JsonUtility.ToJson(importController.textureDir, true);

		debugText = "FBX_DIR: " + fbxDir + "\r\n ------------------ \r\n" + debugText;
		debugText = "FBX_FILE: " + fbxFile + "\r\n ------------------ \r\n" + debugText;
		debugText = "TEXTURE_DIR: " + texDir + "\r\n ------------------ \r\n" + debugText;
		debugText = "OUT_DIR: " + outDir + "\r\n ------------------ \r\n" + debugText;
		// Because each line is prepended, the final order is OUT_FILE, OUT_DIR, TEXTURE_DIR,
		// FBX_FILE, FBX_DIR, then the log.
		debugText = "OUT_FILE: " + outFile + "\r\n ------------------ \r\n" + debugText;

		debugText = "\r\n ------------------ \r\n" + debugText;

		// The screenshot and the XML share one folder, so creating it once covers both files.
		Directory.CreateDirectory(Path.GetDirectoryName(xmlPath));
		if (File.Exists(screenshotPath))
        {
            File.Delete(screenshotPath);
        }
        Application.CaptureScreenshot(screenshotPath);

		XmlDocument doc = new XmlDocument();

		//(1) the xml declaration is recommended, but not mandatory
		XmlDeclaration xmldecl;
		xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);

		XmlElement root = doc.DocumentElement;
		// DocumentElement is still null here, so the declaration is simply added as the first
		// node.
		doc.InsertBefore(xmldecl, root);

		//(2) the actual report
		XmlElement report = doc.CreateElement("report");
        XmlElement title = doc.CreateElement("title");
        title.InnerText = type + " " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString();
        report.AppendChild(title);
		XmlElement message = doc.CreateElement("message");
		message.InnerText = debugText;
        report.AppendChild(message);
		doc.AppendChild(report);

		doc.Save(xmlPath);

		Process reporterApp = new Process();
		reporterApp.StartInfo = new ProcessStartInfo(Application.streamingAssetsPath + "/CrashReporter/ValnorixCrashReporter.app");
		reporterApp.StartInfo.Verb = "runas";
		reporterApp.Start();

		DialogBoxes.CallErrorBox("Exception occured!", "Application will restart now. Please send crash report to our team.");

    }
}
