// The player: does the engine's part for the scripts in src/. It builds the scene's objects in
// code (scenes are not written), calls Awake and then Start on each, and turns typed lines into
// the window's input and clicks. Exceptions are logged with Debug.LogException, as the engine does.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the five behaviours of the one scene, so that Command and the tests can reach their fields
/// directly.
/// </summary>
public class Scene
{
    public readonly CommandLineReader commandLineReader;
    public readonly ImportController importController;
    public readonly ConvertUI convertUI;
    public readonly BugReporter bugReporter;
    public readonly CrashReporter crashReporter;

    public Scene()
    {
        crashReporter = new GameObject("CrashReporter").AddComponent<CrashReporter>();
        commandLineReader = new GameObject("CommandLineReader").AddComponent<CommandLineReader>();
        importController = new GameObject("ImportController").AddComponent<ImportController>();
        // CrashReporter is given the same ImportController instance that ConvertUI drives, so both
        // see one set of import paths.
        crashReporter.importController = importController;

        convertUI = new GameObject("ConvertUI").AddComponent<ConvertUI>();
        // These fields are plain objects with no GameObject; their text starts empty and is set
        // only through Command or directly by tests.
        convertUI.fbxDir = new InputField();
        convertUI.texDir = new InputField();
        convertUI.fbxFile = new InputField();
        convertUI.outDir = new InputField();
        convertUI.outFileName = new InputField();
        convertUI.controller = importController;

        bugReporter = new GameObject("BugReporter").AddComponent<BugReporter>();
        bugReporter.GameObject = new GameObject("BugReporterWindow");
        // The window starts inactive, and Command reads its activeSelf to print whether it is
        // open.
        bugReporter.GameObject.SetActive(false);
        bugReporter.ErrorTextField = new Text();
        bugReporter.SubjectField = new InputField();
        bugReporter.MessageField = new InputField();
        bugReporter.SendScreenshotToggle = new Toggle();
        bugReporter.SendCharacteristicsToggle = new Toggle();

        MonoBehaviour[] behaviours = { crashReporter, commandLineReader, importController, convertUI, bugReporter };
        // Awake runs on all five behaviours, in array order, before any Start, so
        // ImportController.Start reads CommandLineReader.instance only after every Awake. The
        // lookup includes non-public methods because scripts may declare them private. A missing
        // method gives null and is skipped. Each call runs in its own Run, so one failure does not
        // stop the rest.
        foreach (string message in new[] { "Awake", "Start" })
            foreach (MonoBehaviour behaviour in behaviours)
                Run(() => behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null));
    }

    /// <summary>
    /// One typed line: a control's name with its new value, or a button's name.
    /// </summary>
    public void Command(string line)
    {
        // Splits at the first space only, so "subject Crash on load" gives the command "subject"
        // and the text "Crash on load". A line with no space gives empty text. An empty line falls
        // to the unknown-command case.
        string[] words = line.Split(' ', 2);
        string text = words.Length > 1 ? words[1] : string.Empty;
        Run(() =>
        {
            switch (words[0])
            {
                case "fbxDir": convertUI.fbxDir.text = text; break;
                case "texDir": convertUI.texDir.text = text; break;
                case "fbxFile": convertUI.fbxFile.text = text; break;
                case "outDir": convertUI.outDir.text = text; break;
                case "outFileName": convertUI.outFileName.text = text; break;
                case "create": convertUI.onCreateClick(); break;
                case "bug": bugReporter.OpenBugReporter(); break;
                case "subject": bugReporter.SubjectField.text = text; break;
                case "message": bugReporter.MessageField.text = text; break;
                // Any text but "on" turns the toggle off.
                case "screenshot": bugReporter.SendScreenshotToggle.isOn = text == "on"; break;
                case "characteristics": bugReporter.SendCharacteristicsToggle.isOn = text == "on"; break;
                case "send": bugReporter.SendBugReport(); break;
                case "close": bugReporter.CloseBugReporter(); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        });
        // Printed after every line, unknown or failed ones included, so the console always shows
        // the window's state and any error text.
        string error = bugReporter.ErrorTextField.text;
        Console.WriteLine("Bug reporter window: " + (bugReporter.GameObject.activeSelf ? "open" : "closed") + (error != string.Empty ? " - " + error : string.Empty));
    }

    /// <summary>
    /// Catches every exception so a failing command is logged rather than ending the input loop. A
    /// reflected Awake or Start wraps its exception in TargetInvocationException, so the inner one
    /// is logged and its own type name, such as FileNotFoundException, reaches the log.
    /// </summary>
    static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        string line;
        // Reads until input ends. When stdin is closed at once, as ConvertTests does, only the
        // scene's Awake and Start run.
        while ((line = Console.ReadLine()) != null)
            scene.Command(line);
    }
}
