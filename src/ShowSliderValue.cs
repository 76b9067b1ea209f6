using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class ShowSliderValue : MonoBehaviour {
    /// <summary>
    /// (UI Slider) on Value Change event listener
    /// </summary>
    public void UpdateLabel(float sliderValue)
    {
        // A slider value of 0.756 shows "76%", and 1 shows "100%".
        var label = GetComponent<UnityEngine.UI.Text>();
        if (label != null)
            label.text = Mathf.RoundToInt(sliderValue * 100) + "%";
    }
}
