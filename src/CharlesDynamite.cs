/*
 * A pooled dynamite that flies from the player to a target in an arc and explodes on arrival.
 * SetTarget aims at an obstacle and hides its collider. For obsSize above 1 it asks the pool for
 * extra dynamites, aimed with SetTargetExtra at the other blocked positions. Update moves the
 * dynamite only while thrown. Exploding cleans the obstacle if one was set, shows a pooled
 * explosion for half a second and parks the dynamite at z = -20.
 */
using UnityEngine;
using System.Collections;

public class CharlesDynamite : MonoBehaviour {

    bool thrown = false;
    ObstacleInfo target;

    Vector3 moveDirection;
    Vector3 targetPos;

    Vector3 relativePosition;
    float parabola;
    float deltaMultiplier;
    float minParabola;

	// Update is called once per frame
	void Update () {
	    if(thrown)
        {
            MovingToTarget();
        }
	}

    public bool IsThrown()
    {
        return thrown;
    }

    public void SetTargetExtra(Vector3 playerPos, Vector3 target, float parabola)
    {
        thrown = true;
        transform.position = playerPos + Vector3.up;
        targetPos = target;
        this.parabola = parabola;
        // Extra dynamites leave target null, so their explosion only plays effects and never
        // cleans an obstacle.
        minParabola = -parabola;
    }

    public void  SetTarget(Vector3 playerPos, ObstacleInfo obstacle)
    {
        obstacle.HideCollider();
        transform.position = playerPos + Vector3.up;
        targetPos = obstacle.transform.position;
        target = obstacle;
        // The arc height is half the start-to-target distance, and minParabola mirrors it, so the
        // vertical phase runs from +parabola down to -parabola.
        parabola = Vector3.Distance(transform.position, targetPos) / 2;
        minParabola = -parabola;
        thrown = true;
        // Extra throws come after target and targetPos are stored, because ThrowExtraDynamite
        // reads both.
        if (obstacle.obsSize > 1)
        {
            ThrowExtraDynamite();
        }
    }

    public void UpdateResetPosition()
    {
        // Moving target and dynamite by the same z keeps the remaining flight unchanged when
        // positions are shifted back by CatController.resetDistance.
        targetPos += new Vector3(0, 0, -CatController.resetDistance);
        transform.position += new Vector3(0, 0, -CatController.resetDistance);
    }

    void ThrowExtraDynamite()
    {
        if(target.obsSize == 3)
        {
            // For obsSize 3, two more dynamites aim 1.5 units either side of the obstacle centre
            // on x, covering three positions in total.
            SingletonMonoBehaviour<WorldObjectPool>.Instance.GetDynamite().SetTargetExtra(transform.position, new Vector3(1.5f + targetPos.x, targetPos.y, targetPos.z), parabola);
            SingletonMonoBehaviour<WorldObjectPool>.Instance.GetDynamite().SetTargetExtra(transform.position, new Vector3(targetPos.x - 1.5f, targetPos.y, targetPos.z), parabola);
        }
        else if(target.obsSize == 2)
        {
            SingletonMonoBehaviour<WorldObjectPool>.Instance.GetDynamite().SetTargetExtra(transform.position, new Vector3(target.GetExtraBlockedPosition() , targetPos.y, targetPos.z), parabola);
        }
    }

    void MovingToTarget()
    {
        // The dynamite moves 20 units per second toward the target, and the same amount is taken
        // from parabola each frame. Example: a 10-unit throw gives parabola 5, so the y override
        // lasts 10/20 = 0.5 s. It rises while parabola is positive and sinks once it turns
        // negative.
        deltaMultiplier = Time.deltaTime * 20;
        moveDirection = (targetPos - transform.position).normalized * deltaMultiplier;
        if(parabola > minParabola)
        {
            // Vertical speed is proportional to the remaining parabola. Once parabola reaches
            // minParabola, no y override is applied.
            moveDirection.y = parabola * Time.deltaTime * 1.5f;
            parabola -= deltaMultiplier;
        }
        transform.position += moveDirection;
        if(Vector3.Distance(transform.position, targetPos) < 0.25f)
        {
            Exploding();
        }
    }

    void Exploding()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySFX(SFX.obstacle_destroyed);
        thrown = false;
        if (target != null)
        {
            target.CleanObstacle();
            target = null;
        }
        GameObject expl = SingletonMonoBehaviour<WorldObjectPool>.Instance.GetExplosion();
        if(expl != null)
        {
            expl.transform.position = targetPos;
            StartCoroutine(HideExplosion(expl));
        }
        // The dynamite stays active and is only moved away; deactivating it would stop the
        // HideExplosion coroutine it is running.
        transform.position =  new Vector3(0, 0, -20f);
    }

    IEnumerator HideExplosion(GameObject expl)
    {
        expl.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        expl.SetActive(false);
    }
}
