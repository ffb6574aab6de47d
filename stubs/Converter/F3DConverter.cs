// Stand-in for the FBX to ZF3D conversion core, which the first commit lacks and no file
// describes: it packs the model and the files of the texture folder, unconverted, into a zip
// archive at outDir/outFileName.
using System.IO;
using System.IO.Compression;

public static class F3DConverter
{
    public static void Convert(string fbxDir, string texDir, string fbxFile, string outDir, string outFileName)
    {
        if (fbxDir.StartsWith("file://"))
            fbxDir = fbxDir.Substring("file://".Length);
        // A missing model throws here, as a failed import would, before anything is written.
        using FileStream model = File.OpenRead(Path.Combine(fbxDir, fbxFile));
        Directory.CreateDirectory(outDir);
        string output = Path.Combine(outDir, outFileName);
        using (ZipArchive zip = new ZipArchive(File.Create(output), ZipArchiveMode.Create))
        {
            using (Stream entry = zip.CreateEntry(Path.GetFileName(fbxFile)).Open())
                model.CopyTo(entry);
            if (Directory.Exists(texDir))
                foreach (string texture in Directory.GetFiles(texDir))
                    zip.CreateEntryFromFile(texture, "textures/" + Path.GetFileName(texture));
        }
        UnityEngine.Debug.Log("Wrote " + output);
    }
}
