/*
 * A knight patrols side to side 4 units ahead of its placed point. On seeing the hero within 30
 * units it slides onto the hero's lane, and within 10 units it charges back toward them. One
 * coroutine reads startChase, movingForward and ready on each fixed update. zPosition holds the
 * offset from the placed z, so position updates keep it. The charge ends once that offset reaches
 * -4, which also ends the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyKnight : EnemyRoutine {
    /// <summary>
    /// Patrol bounds in x, wider than the outer lanes at ±1.5.
    /// </summary>
    float leftPos = -2f;
    float rightPos = 2f;
    public float speedMove = 1f;
    float zPosition;
    /// <summary>
    /// The hero's lane x, refreshed by IsOnPlayerLane.
    /// </summary>
    float blockLane;
    bool movingForward;
    bool ready;
    bool startChase;
    bool movingLeft;            // Start by moving right
    public SkinnedMeshRenderer mesh;
    public GameObject knightAuraFacing;
    public GameObject knightStartCharge;
    public GameObject knightCharge;
    public override void StartRoutine() {
        transform.position  += new Vector3(0, 0, 4f);
        // Mirrors the +4 shift above so OnUpdatePosition can reapply it.
        zPosition           = 4f;
        ready               = true;
        startChase          = false;
        FaceForwardToPlayer();
        StartCoroutine(PatrolRoute());
        knightAuraFacing.SetActive(false);
        knightStartCharge.SetActive(false);
        knightCharge.SetActive(false);
    }
    public override void StopRoutine() {
        StopAllCoroutines();
    }
    public override void OnKilled() {
        base.OnKilled();
        ready = false;
    }

    IEnumerator PatrolRoute() {            
        while (ready) {
            yield return new WaitForFixedUpdate();
            if (!startChase) {
                leftRightPatrol();
                if (IsPlayerInRange(30f)) {
                    startChase = true;
                    FaceForwardToPlayer();
                    knightAuraFacing.SetActive(true);
                    mesh.material.SetFloat("_Outline", 2f);
                }
            } else if (movingForward) {
                Charge();
            } else if (!IsOnPlayerLane()) {
                ChasePlayer();
                startChase = true;
            } else if (IsPlayerInRange(10f)) {
                knightStartCharge.SetActive(true);
                knightAuraFacing.SetActive(false);
                // A 0.3 s wind-up between the start-charge effect and the charge.
                yield return new WaitForSeconds(.3f);
                knightCharge.SetActive(true);
                movingForward = true;
            }else if (IsPlayerInRange(15f)) {
                mesh.material.SetFloat("_Outline", 2f);
            }
        }
    }
    void leftRightPatrol() {
        mesh.material.SetFloat("_Outline", 0f);
        if (movingLeft) {
            transform.position += Vector3.left * speedMove * Time.deltaTime * 2f;
            if (transform.position.x <= leftPos) {
                LookToRight();
                movingLeft = false;
            }
        } else {
            transform.position += Vector3.right * speedMove * Time.deltaTime * 2f;
            if (transform.position.x >= rightPos) {
                LookToLeft();
                movingLeft = true;
            }
        }
    }
    void ChasePlayer() {
        if (transform.position.x > blockLane) {
            // Moves toward blockLane at five times speedMove units per second.
            transform.position += Vector3.left * speedMove * Time.deltaTime * 5f;
        } else {
            transform.position += Vector3.right * speedMove * Time.deltaTime * 5f;
        }
    }
    public override void OnUpdatePosition(float posZ) {
        base.OnUpdatePosition(posZ);
        // The base call leaves z at posZ, and adding zPosition keeps the knight's patrol or charge
        // offset.
        transform.position += new Vector3(0, 0, zPosition);
    }
    void Charge() {
        transform.position += Vector3.back * speedMove * Time.deltaTime * 20f;
        // Charges at 20 times speedMove. From 4 to -4 is 8 units, which takes 0.4 s at speedMove
        // 1.
        zPosition -= speedMove * Time.deltaTime * 20f;
        if (zPosition <= -4f) {
            movingForward = false;
            ready = false;
        }
    }
    bool IsOnPlayerLane() {
        blockLane = GameplayManager.Instance.GetGameplay().GetCatControlPosition();
        // An x gap within 0.05 on either side counts as the same lane.
        return blockLane - transform.position.x < 0.05f && blockLane - transform.position.x > -0.05f;
    }
    public override void SetAnimationSpeed(float speed) {
        // The animation speed value is used as the movement speed multiplier.
        speedMove = speed;
    }
}
