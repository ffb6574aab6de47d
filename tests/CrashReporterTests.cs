/*
 * Checks that an exception during create writes an XML crash report under persistentDataPath. Here
 * the exception comes from opening a model that does not exist. The report must hold the import
 * paths and the exception's name. Plain log and error messages logged beforehand must not write
 * one.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class CrashReporterTests
{
    [Fact]
    public void AnExceptionLeavesACrashReport()
    {
        string root = ConvertTests.MakeModel();
        string report = Application.persistentDataPath + "/CrashReporter/data/crash_report.xml";
        Scene scene = new Scene();
        scene.Command("fbxDir " + root + "/model");
        scene.Command("outFileName cube.zf3d");
        scene.Command("fbxFile missing.fbx");
        Debug.Log("a message");
        Debug.LogError("an error");
        Assert.False(File.Exists(report));

        // Opening missing.fbx throws FileNotFoundException, which the player logs through
        // Debug.LogException.
        scene.Command("create");

        var document = new XmlDocument();
        document.Load(report);
        Assert.StartsWith("Exception ", document.SelectSingleNode("/report/title").InnerText);
        string message = document.SelectSingleNode("/report/message").InnerText;
        Assert.True(message.IndexOf("OUT_FILE: \"cube.zf3d\"") < message.IndexOf("FBX_DIR: \"" + root + "/model\""));
        Assert.Contains("FILE: \"missing.fbx\"", message);
        Assert.Contains("FileNotFoundException", message);
        Assert.True(File.Exists(Application.persistentDataPath + "/CrashReporter/data/screenshot.png"));
    }
}
