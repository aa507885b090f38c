// Stand-in for the UniPasteBoard plug-in: keeps the copied text and logs it.
using UnityEngine;

public static class UniPasteBoard
{
	static string clipboard = string.Empty;

	public static void SetClipBoardString(string text)
	{
		clipboard = text;
		Debug.Log("Copied: " + text);
	}

	public static string GetClipBoardString() { return clipboard; }
}
