/*
 * Reads the process command line once at startup into a shared settings object that survives scene
 * loads and is reached through the static instance. Awake registers the instance and parses at
 * once, so other components should read settings only after this object has awoken. Arguments are
 * walked by index, and each option consumes its own value. hasCommandLine is set only when the
 * collected settings pass one of the two validity checks; otherwise usage is printed.
 */
using UnityEngine;

public class CommandLineReader : MonoBehaviour {
    private static CommandLineReader msInstance = null;
    public static CommandLineReader instance
    {
        get { return msInstance; }
    }

    public CommandLineSettings settings;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Each Awake overwrites the static reference, so instance returns the reader that awoke
        // most recently.
        msInstance = this;
        initialize();
    }

    private void initialize()
    {
    	// Settings assigned in the Inspector are kept; a default object is created only when none
    	// is set.
    	if(settings == null)
    		settings = new CommandLineSettings();

        string[] commandLineArgs = System.Environment.GetCommandLineArgs();
        int n = commandLineArgs.Length;

        if (n != 0)
        {
            int i = 0;
            // The first element is the executable path; it matches no option and is skipped by the
            // final increment in processArgument.
            while(i < n)
            {
                print("=========== " + commandLineArgs[i]);
                processArgument(commandLineArgs[i], commandLineArgs, ref i);
            }
        }

        // Either a complete export setup or a valid registration request is enough to continue;
        // otherwise hasCommandLine is left untouched.
        if(!settings.isValid() && !settings.isValidRegistration())
		{
			printHelp();
			return;
		}

		print("continue export");
		settings.hasCommandLine = true;
    }

    /// <summary>
    /// Moves index past the option, and past its value for options that take one: with app,
    /// -outFileName, a.obj the index goes 0, 1, 3. A missing trailing value leaves index beyond the
    /// array, which ends the caller's loop.
    /// </summary>
    private void processArgument(string argument, string[] commandLineArgs, ref int index)
    {
		switch (argument)
		{
			case "-textureDir":
			{
	    		++ index;
	        	if(index < commandLineArgs.Length)
	        	{
	            	settings.texturePath = commandLineArgs[index] + "/";
	        	}
	    	}
	       	break;
	    
			case "-fbxFileName":
			{
	    		++ index;
	        	if(index < commandLineArgs.Length)
	        	{
	            	// If GetFileName throws below, the raw argument stays as the filename.
	            	settings.filename = commandLineArgs[index];

	                // if fbxFileName is path then to avoid errors need to parse path
	                try
	                {
	                    settings.filename = System.IO.Path.GetFileName(commandLineArgs[index]);
	                }
	                catch (System.Exception e)
	                {
	                    print("Catch crash at file name: " + commandLineArgs[index] + ". Exception :" + e.Message);
	                }

	                try
	                {
	                    settings.filePath = "file://" + System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(commandLineArgs[index])) + "/";
	                }
	                catch (System.Exception e)
	                {
	                    print("Catch crash at file path : " + commandLineArgs[index] + ". Exception :" + e.Message);
	                }
	            }
	        }
	        break;
	    
			case "-outDirectory":
			{
	    		++ index;
	            if(index < commandLineArgs.Length)
	            {
	                settings.outDirectory = commandLineArgs[index];
	            }
	        }
	        break;

			case "-outFileName":
			{
	    		++ index;
	            if(index < commandLineArgs.Length)
	            {
	                settings.outFileName = commandLineArgs[index];
	            }
	        }
	        break;

			case "-registerKey":
				{
					++index;
					if (index < commandLineArgs.Length)
					{
					    print("============== register with key");
						settings.isRegister = true;
						settings.registerKey = commandLineArgs[index];
					}
				}
				break;

			case "-unregister":
				settings.isUnregister = true;
				break;

			case "-verbose":
				settings.isVerbose = true;
				break;
		}

		++ index;
    }

	private void printHelp()
	{
		print("Wrong input parameters. \n");
		print("textureDir : " + settings.texturePath );
		print("fbxFileName : " + settings.filename );
		print("outDirectory : " + settings.outDirectory );
		print("outFileName : " + settings.outFileName );

		print("Mandatory parameters:\n");
		print("-textureDir -- path to directory with textures\n");
		print("-fbxFileName -- full path and name of FBX file\n");
		print("-outDirectory -- path to output directory\n");
		print("-outFileName -- name of output file\n");

		print("Optional parameters:\n");
		print("-verbose -- turn on verbose mode\n");
		print("-registerKey -- a license key to register the application");
		print("-unregister -- remove license for the application");
	}
}
