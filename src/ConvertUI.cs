/*
 * Passes the current values of the five text fields directly to ImportController.startImport when
 * the create button is clicked.
 */
using UnityEngine;

using UnityEngine.UI;

public class ConvertUI : MonoBehaviour {
	public InputField fbxDir;
	public InputField texDir;
	public InputField fbxFile;
	public InputField outDir;
	public InputField outFileName;
	public ImportController controller;

	public void onCreateClick()
	{
		controller.startImport(fbxDir.text, texDir.text, fbxFile.text, outDir.text, outFileName.text);
	}
}
