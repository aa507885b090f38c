/*
 * Fills the title, description and code texts from a prize, and keeps the prize and a result
 * callback for other components to use.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour {

	public Text title;
	public Text text;
	public Text code;
	public ServerPrize prize;
	public Action<object> callback;
	static Func<string, string, string> fs;

	public void showPrize(ServerPrize prize) {
		this.prize = prize;
		var lines = prize.description;
		title.text = lines.First ();
		// The first description line becomes the title and the rest are joined with blank lines.
		// For example, [A, B, C] gives title A and text "B", blank line, "C".
		if (lines.Count () > 1) {
			text.text = lines.Skip (1).Aggregate ( (line1, line2) => line1 + "\n\n" + line2  );
		} else {
			text.text = "No description";
		}
		if (prize.type == ServerPrize.Type.Code) {
			// Each "$n" marker in a code becomes a line break.
			code.text = prize.code.Replace ("$n", "\n");
		} else if (prize.type == ServerPrize.Type.Link) {
			code.text = prize.link;
		}
	}
}
