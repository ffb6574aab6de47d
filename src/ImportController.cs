using UnityEngine;

/// <summary>
/// Keeps the paths of the current import and runs the conversion, from the window or, at start,
/// from the command line.
/// </summary>
public class ImportController : MonoBehaviour {
	public string FBXDir;
	public string textureDir;
	public string FBXFile;
	public string outDir;
	public string outFile;

	void Start()
	{
		CommandLineReader reader = CommandLineReader.instance;
		if (reader != null && reader.settings.hasCommandLine && reader.settings.isValid())
		{
			CommandLineSettings settings = reader.settings;
			startImport(settings.filePath, settings.texturePath, settings.filename, settings.outDirectory, settings.outFileName);
		}
	}

	public void startImport(string fbxDir, string texDir, string fbxFile, string outDir, string outFileName)
	{
		FBXDir = fbxDir;
		textureDir = texDir;
		FBXFile = fbxFile;
		this.outDir = outDir;
		outFile = outFileName;
		F3DConverter.Convert(fbxDir, texDir, fbxFile, outDir, outFileName);
	}
}
