/*
 * Chooses the canvas scaler's width/height match from the screen's height-to-width ratio, compared
 * against 1.6, the ratio of a 600 x 960 layout: wider screens match height and taller ones match
 * width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentFitter : MonoBehaviour
{
    private const float defaultRatio = 1.6f;
    private const float defaultWidth = 600;
    private const float defaultHeight = 960;
    private void Awake()
    {
        // Height over width, so a 1080 x 1920 portrait screen gives 1.78, above 1.6, and matches
        // width fully.
        float ratio = (float)Screen.height / Screen.width;
        
        if(ratio < defaultRatio)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        }
        // Exact float equality; a 1200 x 1920 screen divides to exactly 1.6f and blends halfway.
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
