/// <summary>
/// Launch options read by CommandLineReader.
/// </summary>
[System.Serializable]
public class CommandLineSettings {
	public string texturePath;
	public string filename;
	public string filePath;
	public string outDirectory;
	public string outFileName;

	public bool isRegister;
	public string registerKey;
	public bool isUnregister;
	public bool isVerbose;

	public bool hasCommandLine;

	/// <summary>
	/// True when the four mandatory export parameters are given.
	/// </summary>
	public bool isValid()
	{
		return !string.IsNullOrEmpty(texturePath) && !string.IsNullOrEmpty(filename)
			&& !string.IsNullOrEmpty(outDirectory) && !string.IsNullOrEmpty(outFileName);
	}

	/// <summary>
	/// True for a register with a key, or for an unregister.
	/// </summary>
	public bool isValidRegistration()
	{
		return (isRegister && !string.IsNullOrEmpty(registerKey)) || isUnregister;
	}
}
