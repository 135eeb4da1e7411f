/*
 * Shared popup lifecycle. Show caches the Animator and activates the object. PlayCloseAnimation
 * plays the Close clip and starts Hiding, which waits and then calls Hide. Hide deactivates the
 * object and raises clickAndroidBack to any subscribers.
 */
using System.Collections;
using UnityEngine;

public class PopupBase : MonoBehaviour {
    private bool isClosing;
    private Animator anim;

    public virtual void Show() {
        // The Animator is only looked up in Show, so PlayCloseAnimation before a first Show would
        // use a null anim.
        if (anim == null) {
            anim = gameObject.GetComponent<Animator>();
        }
        gameObject.SetActive(true);
    }

    public virtual void Hide() {
        gameObject.SetActive(false);

        if (clickAndroidBack != null) {
            clickAndroidBack();
        }
    }

    public void PlayCloseAnimation() {
        // isClosing stops repeated clicks from restarting the clip or queuing a second Hiding
        // before the first one finishes.
        if (isClosing == false) {
            AudioManager.Instance.PlaySFX(SFX.button_back);
            anim.Play("Close");
            StartCoroutine(Hiding());
            isClosing = true;
        }
    }

    public IEnumerator Hiding() {
        // The delay is hard-coded rather than read from the Animator, so changing the Close clip's
        // length does not change when Hide runs.
        yield return new WaitForSeconds(0.6f);
        Hide();
        isClosing = false;
    }

    public event ClickAndroidBack clickAndroidBack;
    public delegate void ClickAndroidBack();
}
