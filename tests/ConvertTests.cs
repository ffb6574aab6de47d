/*
 * Checks conversion two ways. In process, paths are typed into ConvertUI's fields and create is
 * clicked. Out of process, the built player is started with command-line switches and its console
 * output is read. MakeModel gives each test a fresh model and texture folder and redirects
 * persistentDataPath. That path and the environment variables set by BugReporterTests are
 * process-wide, which is why the assembly attribute turns off parallel tests. Archive contents are
 * compared as sorted entry names.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConvertTests
{
    // A model folder with cube.fbx and a texture folder with one texture, in a new temporary folder.
    public static string MakeModel()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(root + "/model");
        Directory.CreateDirectory(root + "/tex");
        File.WriteAllText(root + "/model/cube.fbx", "model");
        File.WriteAllText(root + "/tex/wood.png", "texture");
        // Sends every later data file, such as bug and crash reports, into this test's own
        // temporary root.
        UnityEngine.Application.persistentDataPath = root + "/data";
        return root;
    }

    static string[] Entries(string zip)
    {
        using ZipArchive archive = ZipFile.OpenRead(zip);
        // Sorted so the check does not depend on the order in which entries were written.
        return archive.Entries.Select(entry => entry.FullName).OrderBy(name => name).ToArray();
    }

    [Fact]
    public void CreateInTheWindowConvertsTheTypedFiles()
    {
        string root = MakeModel();
        Scene scene = new Scene();
        scene.convertUI.fbxDir.text = root + "/model/";
        scene.convertUI.texDir.text = root + "/tex";
        scene.convertUI.fbxFile.text = "cube.fbx";
        scene.convertUI.outDir.text = root + "/out";
        scene.convertUI.outFileName.text = "cube.zf3d";

        scene.convertUI.onCreateClick();

        ImportController controller = scene.importController;
        // The controller keeps the typed values exactly, the trailing slash on the model folder
        // included.
        Assert.Equal(new[] { root + "/model/", root + "/tex", "cube.fbx", root + "/out", "cube.zf3d" },
            new[] { controller.FBXDir, controller.textureDir, controller.FBXFile, controller.outDir, controller.outFile });
        Assert.Equal(new[] { "cube.fbx", "textures/wood.png" }, Entries(root + "/out/cube.zf3d"));
    }

    static string RunPlayer(params string[] arguments)
    {
        // Stdin is redirected and closed at once, so the player's read loop ends after Awake and
        // Start.
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardInput = true };
        start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Player.dll"));
        foreach (string argument in arguments)
            start.ArgumentList.Add(argument);
        using Process player = Process.Start(start);
        player.StandardInput.Close();
        // Reading all output before waiting keeps the player from blocking on a full output pipe.
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }

    [Fact]
    public void PlayerConvertsFromTheSwitchesAndPrintsTheHelpWithoutThem()
    {
        string root = MakeModel();
        string output = RunPlayer("-textureDir", root + "/tex", "-fbxFileName", root + "/model/cube.fbx",
            "-outDirectory", root + "/out", "-outFileName", "cube.zf3d", "-verbose");
        // A valid set of switches prints "continue export" and writes the archive during Start.
        Assert.Contains("continue export", output);
        Assert.Equal(new[] { "cube.fbx", "textures/wood.png" }, Entries(root + "/out/cube.zf3d"));

        // The model's folder is the path less its last part, even where the folder's name begins with the file's.
        Directory.Move(root + "/model", root + "/cube.fbx files");
        RunPlayer("-textureDir", root + "/tex", "-fbxFileName", root + "/cube.fbx files/cube.fbx",
            "-outDirectory", root + "/out", "-outFileName", "moved.zf3d");
        Assert.Equal(new[] { "cube.fbx", "textures/wood.png" }, Entries(root + "/out/moved.zf3d"));

        // With no switches the player reports wrong parameters. No "Wrote" appears, as that line
        // comes only from the converter's log after an archive is written.
        output = RunPlayer();
        Assert.Contains("Wrong input parameters.", output);
        Assert.DoesNotContain("Wrote", output);
    }

    [Fact]
    public void RegistrationAloneIsAValidLaunchThatExportsNothing()
    {
        var settings = new CommandLineSettings { isRegister = true };
        // A register flag with no key is not a valid registration; a key alone makes it one, and
        // an unregister needs nothing more.
        Assert.False(settings.isValidRegistration());
        settings.registerKey = "KEY";
        Assert.True(settings.isValidRegistration());
        Assert.True(new CommandLineSettings { isUnregister = true }.isValidRegistration());

        // A key alone is a valid launch that prints neither an export nor an error.
        string output = RunPlayer("-registerKey", "KEY");
        Assert.Contains("continue export", output);
        Assert.DoesNotContain("Wrote", output);
        Assert.DoesNotContain("Wrong input parameters.", output);
    }

    [Fact]
    public void ExportNeedsAllFourPaths()
    {
        // Three of the four paths are not enough; isValid needs outFileName too.
        var settings = new CommandLineSettings { texturePath = "tex/", filename = "cube.fbx", outDirectory = "out" };
        Assert.False(settings.isValid());
        settings.outFileName = "cube.zf3d";
        Assert.True(settings.isValid());
    }
}
