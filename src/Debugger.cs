/*
 * Creates the debug overlay lazily: the first AddButton loads the prefab from Resources, parents
 * it under the UIManager canvas and then adds the button. HideDebugger needs that first AddButton,
 * since debug is null until then.
 */
using UnityEngine;
using UnityEngine.Events;

public class Debugger: SingletonMonoBehaviour<Debugger>
{
    DebugPrefab debug;

    void Init()
    {
        DebugPrefab prefab = Resources.Load<DebugPrefab>("Prefabs/Debugger/DebugPrefab");
        debug = Instantiate(prefab, UIManager.v3zero, Quaternion.identity);
        debug.transform.SetParent(SingletonMonoBehaviour<UIManager>.Instance.canvas.transform, false);
    }

    public void AddButton(string btnLabel, UnityAction callback)
    {
        if (debug == null)
        {
            Init();
        }
        debug.AddButton(btnLabel, callback);
    }

    public void HideDebugger()
    {
        debug.gameObject.SetActive(false);
    }
}
