/*
 * Enemy scripts share a base class that supplies facing helpers and a forward-range test against
 * the hero. Concrete routines implement start and stop and may override the position, kill and
 * speed hooks. EnemyInfo is the component other code works with: it toggles the enemy's collider
 * and animator, parks inactive enemies at z -20, and forwards activation, placement, kills and
 * speed changes to its routine. The routine field must be assigned before Activate is called.
 */
using UnityEngine;

public abstract class EnemyRoutine : MonoBehaviour {
    public abstract void StartRoutine();
    public abstract void StopRoutine();
    public virtual void OnSetPosition(float zPos) {}
    public virtual void OnKilled() {}
    public virtual void OnUpdatePosition(float posZ) {}
    public void LookToLeft() {
        // Rotation is reset to identity first, so the result is an absolute facing rather than an
        // added turn; -90 about y faces -x.
        transform.rotation = Quaternion.identity;
        transform.Rotate(new Vector3(0, -90, 0));
    }
    public void LookToRight() {
        transform.rotation = Quaternion.identity;
        transform.Rotate(new Vector3(0, 90, 0));
    }
    public void FaceForwardToPlayer() {
        transform.rotation = Quaternion.identity;
        transform.Rotate(0, 180f, 0);
    }
    protected bool IsPlayerInRange(float distance) {
        Vector3 playerPos = GameplayManager.Instance.GetGameplay().GetCatPosition();
        // Only the z gap is measured, so an enemy behind the hero gives a negative gap and always
        // counts as in range.
        return transform.position.z - playerPos.z < distance;
    }
    public virtual void SetAnimationSpeed(float speed) {}
}
/// <summary>
///     Enemy base information, include enemy id
///     To use the animation speed from enemy animation delief
/// </summary>
public class EnemyInfo : MonoBehaviour {
    bool isActiveInGame;
    public Animator anim;
    public Collider col;
    public EnemyRoutine routine;
    public EnemyId enemyId;
    public bool IsActive() {
        return isActiveInGame;
    }
    private void Start() {
        anim = GetComponent<Animator>();
        // The collider is fetched as a BoxCollider. An enemy starts inactive, with its collider
        // off, animation frozen and position parked at z -20.
        col = GetComponent<BoxCollider>();
        col.enabled = false;
        isActiveInGame = false;
        transform.position = new Vector3(0, 0, -20f);
        if (anim != null) {
            anim.speed = 0f;
        }
    }
    public void Activate(bool activate) {
        isActiveInGame = activate;
        col.enabled = activate;
        if (activate) {
            if (anim != null) {
                // Clearing Defeat lets a reused enemy leave its defeated pose.
                anim.SetBool("Defeat", false);
                anim.speed = 1f;
            }
            routine.StartRoutine();
        } else {
            if (anim != null) {
                anim.speed = 0f;
            }
            routine.StopRoutine();
            transform.position = new Vector3(0, 0, -20f);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (anim != null) {
            anim.SetTrigger("Hurt");
        }
    }
    public void OnKilled() {
        if (anim != null) {
            anim.SetBool("Defeat", true);
        }
        routine.OnKilled();
        // Disabling the collider stops a killed enemy from triggering further hits.
        col.enabled = false;
    }
    public void SetPosition(float zPos) {
        // x snaps to the middle lane before the routine may offset it; UpdatePosition instead
        // keeps the current x.
        transform.position = new Vector3(0, 0, zPos);
        routine.OnSetPosition(zPos);
    }
    public void UpdatePosition(float zPos) {
        transform.position = new Vector3(transform.position.x, 0, zPos);
        routine.OnUpdatePosition(zPos);
    }
    public void SetAnimationSpeed(float speed) {
        if (anim != null) {
            anim.speed = speed;
        }
        routine.SetAnimationSpeed(speed);
    }
}
