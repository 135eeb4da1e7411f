/*
 * Moves an enemy that paces sideways between x = -1.5 and 1.5 until the player is within 15 units,
 * then fixes the player's lane, hurries there at triple speed and stops facing the player.
 * StartRoutine resets the flags and starts Patrol. On each physics step Patrol calls
 * DoLeftRightPatrol, or MoveToPosition once GetBlockPosition has set blockLane. BlockTheRoad sets
 * blocking, which ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyTanker : EnemyRoutine
{
    /// <summary>
    /// Target x, taken from the player's position once in GetBlockPosition and not re-read while
    /// the enemy moves toward it.
    /// </summary>
    private float blockLane;
    public SkinnedMeshRenderer mesh;
    public MeshRenderer meshShield;
    private bool movingLeft;
    private bool readyBlock;
    private float leftPos = -1.5f;
    private float rightPos = 1.5f;
    private bool blocking;
    public float speedMove = 1f;


    public override void StartRoutine()
    {
        readyBlock = false;
        blocking = false;

        // Resets rotation first so the ±90 turn below does not add to a facing left over from an
        // earlier run.
        transform.rotation = Quaternion.identity;

        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            transform.Rotate(new Vector3(0f, -90f, 0f));
            movingLeft = true;
        }
        else
        {
            transform.Rotate(new Vector3(0f, 90f, 0f));
            movingLeft = false;
        }


        StartCoroutine(Patrol());
    }

    public override void StopRoutine()
    {
        StopAllCoroutines();
    }

    private IEnumerator Patrol()
    {
        while (!blocking)
        {
            yield return new WaitForFixedUpdate();

            if (!readyBlock)
            {
                DoLeftRightPatrol();

                if (IsPlayerInRange(15f))
                {
                    GetBlockPosition();
                }
            }
            else
            {
                MoveToPosition();
            }


            // While the player is in range, the outline is set to 2 after DoLeftRightPatrol
            // cleared it earlier in the same step, so it stays on. It keeps its last value once
            // the loop ends.
            if (IsPlayerInRange(15f))
            {
                //Turn on outline
                for (int x = 0; x < 4; x++)
                {
                    mesh.materials[x].SetFloat("_Outline", 2);
                }

                meshShield.material.SetFloat("_Outline", 2);
            }
        }
    }

    private void DoLeftRightPatrol()
    {
        //Turn off outline
        for (int x = 0; x < 4; x++)
        {
            mesh.materials[x].SetFloat("_Outline", 0);
        }
        meshShield.material.SetFloat("_Outline", 0);

        if (movingLeft)
        {
            transform.position += Vector3.left * speedMove * Time.deltaTime;

            // The check runs after the move, so x can pass the bound by up to one step before the
            // 180° turn reverses direction.
            if (transform.position.x <= leftPos)
            {
                transform.Rotate(new Vector3(0f, -180f, 0f));
                movingLeft = false;
            }
        }
        else
        {
            transform.position += Vector3.right * speedMove * Time.deltaTime;

            if (transform.position.x >= rightPos)
            {
                transform.Rotate(new Vector3(0f, 180f, 0f));
                movingLeft = true;
            }
        }
    }

    private void MoveToPosition()
    {
        if (!IsOnPlayerLane() && !blocking)
        {
            if (transform.position.x > blockLane)
            {
                transform.position += Vector3.left * speedMove * Time.deltaTime * 3f;
            }
            else
            {
                transform.position += Vector3.right * speedMove * Time.deltaTime * 3f;
            }
        }
        else
        {
            BlockTheRoad();
        }
    }

    private bool IsOnPlayerLane()
    {
        // True when x is within 0.05 of blockLane. For example, blockLane 1.5 and x 1.47 give a
        // difference of 0.03, so it returns true.
        return (blockLane - transform.position.x) < 0.05f && (blockLane - transform.position.x) > -0.05f;
    }

    private void GetBlockPosition()
    {
        blockLane = GameplayManager.Instance.GetGameplay().GetCatControlPosition();
        readyBlock = true;

        if (transform.position.x > blockLane)
        {
            LookToLeft();
        }
        else
        {
            LookToRight();
        }
    }

    private void BlockTheRoad()
    {
        FaceForwardToPlayer();
        blocking = true;
    }

    public override void SetAnimationSpeed(float speed)
    {
        speedMove = speed;
    }
}
