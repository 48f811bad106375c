// The host's start: settings as the menu saved them (KEY=VALUE arguments), then the school (build index 2), run by
// the player's input read as lines: hold KEY, release KEY, axis NAME VALUE, click [BUTTON], wait SECONDS.
// After each frame it prints each visible HUD text and quiz button picture that changed, and each scene load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public static class Program
{
	static Dictionary<UnityEngine.Object, string> shown = new Dictionary<UnityEngine.Object, string>();

	public static void Main(string[] args)
	{
		CultureInfo inv = CultureInfo.InvariantCulture;
		foreach (string arg in args)
		{
			string[] kv = arg.Split('=', 2);
			if (int.TryParse(kv[1], NumberStyles.Integer, inv, out int i)) PlayerPrefs.SetInt(kv[0], i);
			else if (float.TryParse(kv[1], NumberStyles.Float, inv, out float f)) PlayerPrefs.SetFloat(kv[0], f);
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		Host.RegisterScene(2, () => SchoolScene.Build());
		Host.LoadScene(2);
		Console.WriteLine("scene 2");
		string line;
		while (!Host.quit && Host.loadedScenes.Count == 0 && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			else if (w[0] == "hold") Host.HoldKey(Enum.Parse<KeyCode>(w[1]));
			else if (w[0] == "release") Host.ReleaseKey(Enum.Parse<KeyCode>(w[1]));
			else if (w[0] == "axis") Host.SetAxis(w[1], float.Parse(w[2], inv));
			else if (w[0] == "click" && w.Length == 1) Host.Click(0);
			else if (w[0] == "click" && int.TryParse(w[1], out int b)) Host.Click(b);
			else if (w[0] == "click") // a quiz button on the screen, by name (Button1..Button3)
			{
				foreach (QuizButtonScript q in UnityEngine.Object.FindObjectsOfType<QuizButtonScript>()) if (q.name == w[1]) q.SubmitAnswer();
			}
			else if (w[0] == "wait")
				for (int n = (int)Math.Round(float.Parse(w[1], inv) / Host.frameTime); n > 0 && !Host.quit && Host.loadedScenes.Count == 0; n--)
				{
					Host.Frame();
					Print();
				}
		}
	}

	static void Print()
	{
		Dictionary<UnityEngine.Object, string> now = new Dictionary<UnityEngine.Object, string>();
		foreach (TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
			if (t.enabled) Show(now, t, Regex.Replace(Regex.Replace(t.text, "<br>|\n", " / "), "<[^>]*>", ""));
		foreach (QuizButtonScript q in UnityEngine.Object.FindObjectsOfType<QuizButtonScript>())
			Show(now, q, q.img.sprite == null ? "" : q.img.sprite.name);
		shown = now;
		if (Host.loadedScenes.Count > 0) Console.WriteLine("scene " + Host.loadedScenes[0]);
	}

	static void Show(Dictionary<UnityEngine.Object, string> now, UnityEngine.Object o, string value)
	{
		now[o] = value;
		if (shown.TryGetValue(o, out string old) ? old != value : value != "") Console.WriteLine(o.name + ": " + value);
	}
}
