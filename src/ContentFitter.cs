using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chooses the canvas scaler match from the screen aspect against a 1.6 height-to-width ratio.
/// </summary>
public class ContentFitter : MonoBehaviour
{
    private const float defaultRatio = 1.6f;
    private const float defaultWidth = 600;
    private const float defaultHeight = 960;
    private void Awake()
    {
        // Width over height, so a 1080 x 1920 portrait screen gives 0.5625, below 1.6, and matches
        // height fully.
        float ratio = (float)Screen.width / Screen.height;
        
        if(ratio < defaultRatio)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        }
        // An exact float match is rare, so the 0.5 blend applies only to precise ratios.
        if(ratio == defaultRatio)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        }
        if(ratio > defaultRatio)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
    }
}
