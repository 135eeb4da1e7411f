/*
 * Activates target when any collider enters this object's trigger.
 */
using UnityEngine;

public class TutorialPhaseTrigger : MonoBehaviour
{
    public GameObject target;
    void OnTriggerEnter(Collider other)
    {
        target.SetActive(true);
    }
}
