/*
 * Wraps a UI Slider on the same object so the player's switch timer can set its range and fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewindBar : MonoBehaviour
{
    public Slider slider;

    private void Start() 
    {
        slider = gameObject.GetComponent<Slider>();
    }
    
    public void SetMaxTime(float rewind)
    {
        slider.maxValue = rewind;
    }

    public void SetTime(float rewind)
    {
        slider.value = rewind;
    }
}
