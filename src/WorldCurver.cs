/*
 * Sends curveStrength to the global shader float _CurveStrength every frame, in edit mode too, so
 * inspector changes show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldCurver : MonoBehaviour
{

    [Range(0, .1f)]
    public float curveStrength = 0.01f;

    private int m_CurveStrengthID;

    private void OnEnable()
    {
        // The id is looked up once on enable, so Update passes an int rather than a string each
        // frame.
        m_CurveStrengthID = Shader.PropertyToID("_CurveStrength");
    }

    private void Update()
    {
        Shader.SetGlobalFloat(m_CurveStrengthID, curveStrength);
    }
}
