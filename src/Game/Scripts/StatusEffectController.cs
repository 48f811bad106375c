/*
 * StartVisualizer gives effect id the first free HUD slot, marking both as taken and counting it
 * in ammount. An effect already shown, or no free slot, changes nothing.
 */
using UnityEngine;

public class StatusEffectController : MonoBehaviour
{
	public KonAi kon;
	public int ammount;
	public EffectVisualizer[] visualisers; // the HUD slots
	public bool[] visualiserstaken = new bool[7]; // by effect id 1-6
	public bool[] spotstaken = new bool[6]; // by slot

	public void StartVisualizer(int id, bool infinite)
	{
		if (visualiserstaken[id] == false)
		{
			for (int i = 0; i < visualisers.Length; i++)
			{
				if (spotstaken[i] == false)
				{
					visualisers[i].spottaken = i;
					visualisers[i].SetValues(id, infinite);
					visualiserstaken[id] = true;
					spotstaken[i] = true;
					ammount += 1;
					return;
				}
			}
		}
	}
}
