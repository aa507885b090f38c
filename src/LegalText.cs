/*
 * Shows the server's legal text in this object's Text, or 5500 random characters when no status
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LegalText : MonoBehaviour
{
	void Start()
	{
		Text thisText = GetComponent<Text> ();
		ServerStatus status = MApp.instance.GetStatus ();
		string s = string.Empty;
		if (status == null) {
			string p = "$%#@!*a bcdefghij klmnopqrstu vwxyz1 2345678 90?;:ABCDEFGH IJKLMNOPQRSTUVWXYZ^& ";
			while (s.Length < 5500) {
				s += p [Random.Range (0, p.Length)];
			}
		} else {
			s = status.legal;
		}
		// Turns each "$n" marker into a real line break.
		s = s.Replace ("$n", "\n");
		thisText.text = s;

	}

	void Update()
	{

	}
}
