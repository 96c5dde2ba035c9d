/*
 * Mirrors oxygen on a slider. SetMaxOxygen sets the maximum first, so the full value isn't clamped
 * to the old maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class OxygenBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxOxygen(float oxygen)
    {
        slider.maxValue = oxygen;
        slider.value = oxygen;
    }

    public void SetOxygen(float oxygen)
    {
        slider.value = oxygen;
    }
}
