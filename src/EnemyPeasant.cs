/*
 * A peasant walks back and forth between x -1.5 and 1.5 at speedMove units per second. It starts
 * in a random direction and turns 180 degrees at each bound. It shows an outline once the hero is
 * within 15 units, and killing it stops the walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPeasant : EnemyRoutine {
    bool movingLeft;
    bool isAlive;
    float leftPos = -1.5f;
    float rightPos = 1.5f;
    public float speedMove = 1f;
    public SkinnedMeshRenderer mesh;        
    IEnumerator Patrolling() {
        while (isAlive) {
            yield return new WaitForFixedUpdate();
            UpdatePatrolPath();
            if (IsPlayerInRange(15f)) {
                mesh.material.SetFloat("_Outline", 2f);
            }
        }
    }
    private void UpdatePatrolPath() {
        MoveMice();
    }
    public override void OnKilled() {
        base.OnKilled();
        isAlive = false;
    }
    void MoveMice() {
        if (movingLeft) {
            transform.position += Vector3.left * speedMove * Time.deltaTime;
            if (transform.position.x <= leftPos) {
                // Rotate is relative, so each turn flips the current facing; StartRoutine resets
                // rotation first so that facing matches the direction.
                transform.Rotate(new Vector3(0, -180, 0));
                movingLeft = false;
            }
        } else {
            transform.position += Vector3.right * speedMove * Time.deltaTime;
            if (transform.position.x >= rightPos) {
                transform.Rotate(new Vector3(0, 180, 0));
                movingLeft = true;
            }
        }
    }

    public override void StartRoutine() {
        mesh.material.SetFloat("_Outline", 0f);
        isAlive = true;
        transform.rotation = Quaternion.identity;
        // Values above 0.5 start the walk to the left, facing -x.
        if (Random.Range(0f,1f) > 0.5f) {
            transform.Rotate(new Vector3(0, -90, 0));
            movingLeft = true;
        }else {
            transform.Rotate(new Vector3(0, 90, 0));
            movingLeft = false;
        }
        StartCoroutine(Patrolling());
    }
    public override void StopRoutine() {
        StopAllCoroutines();
    }
    public override void SetAnimationSpeed(float speed) {
        // The animation speed value is used as walking speed.
        speedMove = speed;
    }
}
