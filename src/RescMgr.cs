/*
 * Looks up sprites by name in two inspector-assigned sprite arrays, and loads prefabs from
 * Resources by path, keeping each loaded prefab in a dictionary keyed by that path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RescMgr : SingletonMonoBehaviour<RescMgr>
{
    public Sprite[] tp1Icons, tp4Icons;
    Dictionary<string, GameObject> loadedGameObjects = new Dictionary<string, GameObject>();

    private Sprite GetSpriteFromAtlas(Sprite[] sprites, string sprName)
    {
        // Linear search by exact name; a name that is not found logs an error and returns null.
        Sprite currSprite = Array.Find(sprites, (spr) => spr.name == sprName);
        if(currSprite == null)
        {
            Debug.LogError("asset not found: " + sprName);
            return null;
        }

        return currSprite;
    }

    public Sprite GetTP1Icons(string iconName)
    {
        return GetSpriteFromAtlas(tp1Icons, iconName);
    }

    public Sprite GetTP4Icons(string iconName)
    {
        return GetSpriteFromAtlas(tp4Icons, iconName);
    }

    public void GetGameObject(string path, Action<GameObject> onLoaded)
    {
        GameObject gObj = null;
        // A path is loaded only on its first request, and later requests hand back the cached
        // object; in both branches onLoaded runs before GetGameObject returns.
        if(!loadedGameObjects.TryGetValue(path, out gObj))
        {
            StartCoroutine(LoadGameObject(path));
            gObj = rr.asset as GameObject;

            loadedGameObjects.Add(path, gObj);
            onLoaded(gObj);
        }
        else
        {
            onLoaded(gObj);
        }        
    }

    #region utils
    ResourceRequest rr;
    IEnumerator LoadGameObject(string path)
    {
        rr = Resources.LoadAsync(path);
        yield return rr;
    }
    #endregion
}
