/*
 * A debug overlay: a toggle button shows or hides a container of buttons added at runtime. Text
 * fields show the app version and, each frame, a smoothed frame time and rate.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class DebugPrefab : MonoBehaviour {

    public Button debugBtn;
    public GameObject debugContainer;
    public DebugButtonItem btnPrefab;
    public RectTransform gridContainer;
    public TextMeshProUGUI fpsVal;
    public TextMeshProUGUI version;

    float deltaTime;
    Vector3 v3zero = new Vector3(0, 0, 0);
    void Start()
    {
        debugBtn.onClick.AddListener(ClickDebugBtn);
        version.text = "v: " +  Application.version;
    }

    void ClickDebugBtn()
    {
        // Visibility is flipped from activeInHierarchy, so if a parent is inactive the container
        // is set active rather than hidden.
        debugContainer.SetActive(!debugContainer.activeInHierarchy);
    }

    public void AddButton(string buttonName, UnityAction callback)
    {
        DebugButtonItem btnItem = Instantiate(btnPrefab, v3zero, Quaternion.identity) ;
        // worldPositionStays false keeps the instance's local layout values under gridContainer
        // instead of preserving its world position.
        btnItem.rectTransform.SetParent(gridContainer, false);
        btnItem.SetBtn(buttonName, callback);
    }

    // Update is called once per frame
    void Update()
    {
        // Exponential moving average with weight 0.1. For example, an average of 0.016 s and a
        // 0.026 s frame give 0.016 + 0.001 = 0.017 s, shown as 17.0 ms (59 fps).
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        // A near-zero average would make fps infinite, so 0 is shown instead.
        if (msec > 0.00001f)
        {
            fpsVal.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        }
        else
        {
            fpsVal.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, 0);
        }
    }
}
