/*
 * A mole is placed in a random lane and idles until the hero comes within 15 units, when it gains
 * an outline. Within 5 units it leaps out with a burst of particles, and its coroutine then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMole : EnemyRoutine {
    const string CLIP_IDLE          = "ClipMoleIdle";
    const string CLIP_LEAP          = "ClipMoleLeap";
    const string CLIP_LEAP_BODY     = "MiceMoleLeap";
    public float speedMove          = 1f;
    public Animator animParent;
    public Animator animBody;
    public MeshRenderer[] meshes;
    public ParticleSystem moleVfx;
    public override void StartRoutine() {
        foreach (MeshRenderer mesh in meshes) {
            mesh.material.SetFloat("_Outline", 0f);
        }
        animParent.Play(CLIP_IDLE);
        // Rebind resets the body animator so a reused mole starts from its default pose.
        animBody.Rebind();
        StartCoroutine(Ambush());
    }
    public override void StopRoutine() {
        StopAllCoroutines();
    }
    public override void OnSetPosition(float zPos) {
        base.OnSetPosition(zPos);
        // Integer Random.Range excludes 3, so 0 keeps the middle lane, 1 moves right and 2 moves
        // left, each equally likely.
        switch (Random.Range(0,3)) {
            case 1:
                this.transform.position += new Vector3(CatController.POS_RIGHT, 0, 0);
                break;
            case 2:
                this.transform.position += new Vector3(CatController.POS_LEFT, 0, 0);
                break;
        }
    }

    public override void SetAnimationSpeed(float speed) {
        animParent.speed = speed;
        animBody.speed = speed;
    }
    IEnumerator Ambush() {
        while(true) {
            yield return new WaitForFixedUpdate();
            if (IsPlayerInRange(5f)) {
                animParent.Play(CLIP_LEAP);
                animBody.Play(CLIP_LEAP_BODY);
                moleVfx.Emit(50);
                // break ends the coroutine, so the leap plays once per StartRoutine.
                break;
            } else if (IsPlayerInRange(15f)) {
                foreach(MeshRenderer mesh in meshes) {
                    mesh.material.SetFloat("_Outline", 4f);
                }
            }
        }
    }
}
