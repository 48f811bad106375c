/*
 * Keeps each caption at one index of six parallel lists that Add and Remove always change
 * together. Update ticks the captions on unscaled time, steps through their lines and drops
 * finished or sourceless ones. It shows the rest as colour-tagged lines, oldest on top.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SubtitleManager : MonoBehaviour
{
	public TMP_Text subtitletext;

	private bool visible = true;

	// one entry a caption: its lines, durations, colours, speaker (this transform for 2D), the line shown and its time left
	private List<string[]> texts = new List<string[]>();
	private List<float[]> durations = new List<float[]>();
	private List<Color[]> colors = new List<Color[]>();
	private List<Transform> sources = new List<Transform>();
	private List<int> lines = new List<int>();
	private List<float> timeleft = new List<float>();

	public void Add2DSubtitle(string text, float duration, Color color)
	{
		AddChained3DSubtitle(new string[] { text }, new float[] { duration }, new Color[] { color }, transform);
	}

	public void Add3DSubtitle(string text, float duration, Color color, Transform source)
	{
		AddChained3DSubtitle(new string[] { text }, new float[] { duration }, new Color[] { color }, source);
	}

	public void AddChained2DSubtitle(string[] text, float[] duration, Color[] color)
	{
		AddChained3DSubtitle(text, duration, color, transform);
	}

	public void AddChained3DSubtitle(string[] text, float[] duration, Color[] color, Transform source)
	{
		texts.Add(text);
		durations.Add(duration);
		colors.Add(color);
		sources.Add(source);
		lines.Add(0);
		// An empty duration array throws here; durations and colours need an entry for each text
		// line.
		timeleft.Add(duration[0]);
	}

	public void RemoveSubtitle(string text)
	{
		// Matches on the first line only and removes every match, going backward so removals don't
		// shift unvisited entries.
		for (int i = texts.Count - 1; i >= 0; i--)
		{
			if (texts[i][0] == text)
			{
				Remove(i);
			}
		}
	}

	public void SetSubtitleVisibility(bool on)
	{
		visible = on;
	}

	private void Remove(int i)
	{
		texts.RemoveAt(i);
		durations.RemoveAt(i);
		colors.RemoveAt(i);
		sources.RemoveAt(i);
		lines.RemoveAt(i);
		timeleft.RemoveAt(i);
	}

	void Update()
	{
		string shown = "";
		for (int i = texts.Count - 1; i >= 0; i--)
		{
			if (AudioListener.pause == false)
			{
				// Unscaled, so captions run while timeScale is 0; only an audio pause holds them.
				timeleft[i] -= 1 * Time.unscaledDeltaTime;
			}
			if (timeleft[i] <= 0 && lines[i] < texts[i].Length - 1)
			{
				// Overshoot carries over: -0.01 plus a next duration of 2 gives 1.99. A next line
				// of duration 0 leaves it at or below 0, and the check below then drops the whole
				// caption.
				lines[i] += 1;
				timeleft[i] += durations[i][lines[i]];
			}

			if (timeleft[i] <= 0 || sources[i] == null)
			{
				Remove(i);
			}
			else
			{
				Color32 c = colors[i][lines[i]];
				shown = "<color=#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + ">" + texts[i][lines[i]] + "</color>\n" + shown;
			}
		}

		if (visible && PlayerPrefs.GetInt("subtitles") == 1)
		{
			subtitletext.text = shown.TrimEnd('\n');
		}
		else
		{
			subtitletext.text = "";
		}
	}
}
