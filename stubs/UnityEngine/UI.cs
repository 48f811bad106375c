// A stand-in for the Unity engine: the UI controls (UnityEngine.UI, TextMeshPro, the event system). They hold their
// values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public class Slider : Behaviour
	{
		float v;
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		public float value { get { return v; } set { v = Math.Clamp(value, minValue, Math.Max(minValue, maxValue)); } }
	}

	public class Toggle : Behaviour
	{
		public bool isOn { get; set; }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}

namespace TMPro
{
	using UnityEngine;

	public class TMP_Text : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class TMP_InputField : Behaviour
	{
		public string text { get; set; } = "";
	}
}
