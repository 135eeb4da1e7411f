/*
 * Turns rendering of every skinned mesh in the assigned array on or off together.
 */
using UnityEngine;

public class CharacterMeshes : MonoBehaviour {
    public SkinnedMeshRenderer[] meshes;
    public void ShowAllMeshes(bool show) {
        foreach (SkinnedMeshRenderer mesh in meshes) {
            mesh.enabled = show;
        }
    }
}
