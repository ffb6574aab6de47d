/// <summary>
/// Message boxes shown to the user; the player's screen is its console.
/// </summary>
public static class DialogBoxes {
	public static void CallErrorBox(string title, string message)
	{
		System.Console.WriteLine("[" + title + "] " + message);
	}
}
