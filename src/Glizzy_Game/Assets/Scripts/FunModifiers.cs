/*
 * Mirrors five UI toggles into PlayerPrefs integer keys, storing 1 when a toggle is on and 0 when
 * it is off, so other scenes can read the modifiers later. Each Update method handles one toggle
 * and is meant to be called from that toggle's change event. ResetAll writes 0 to all five keys
 * but does not change the toggles themselves, so their visible state can differ from what is
 * stored.
 */
using UnityEngine;
using UnityEngine.UI;


public class FunModifiers : MonoBehaviour
{
    public Toggle lap2;
    public Toggle slip;
    public Toggle hellmode;
    public Toggle cubes;
    public Toggle eventchaos;

    /// <summary>
    /// The else-if tests the opposite of the first check, so exactly one of 1 or 0 is written on
    /// every call.
    /// </summary>
    public void UpdateLap2()
    {
        if (lap2.isOn)
        {
            PlayerPrefs.SetInt("Lap2Portal", 1);
        }
        else if (!lap2.isOn)
        {
            PlayerPrefs.SetInt("Lap2Portal", 0);
        }
    }

    public void UpdateSlippery()
    {
        if (slip.isOn)
        {
            PlayerPrefs.SetInt("Slippery", 1);
        }
        else if (!slip.isOn)
        {
            PlayerPrefs.SetInt("Slippery", 0);
        }
    }

    public void UpdateHellMode()
    {
        if (hellmode.isOn)
        {
            PlayerPrefs.SetInt("HellMode", 1);
        }
        else if (!hellmode.isOn)
        {
            PlayerPrefs.SetInt("HellMode", 0);
        }
    }

    public void UpdateCubeMode()
    {
        if (cubes.isOn)
        {
            PlayerPrefs.SetInt("MysteryCubes", 1);
        }
        else if (!cubes.isOn)
        {
            PlayerPrefs.SetInt("MysteryCubes", 0);
        }
    }

    public void UpdateEventChaos()
    {
        if (eventchaos.isOn)
        {
            PlayerPrefs.SetInt("EventChaos", 1);
        }
        else if (!eventchaos.isOn)
        {
            PlayerPrefs.SetInt("EventChaos", 0);
        }
    }

    public void ResetAll()
    {
        PlayerPrefs.SetInt("Lap2Portal", 0);
        PlayerPrefs.SetInt("Slippery", 0);
        PlayerPrefs.SetInt("HellMode", 0);
        PlayerPrefs.SetInt("MysteryCubes", 0);
        PlayerPrefs.SetInt("EventChaos", 0);
    }
}
