/*
 * Follows a target transform with the offset captured at Start, pins x to 0 and y to
 * animationoffset.y, and eases down from an extra animationoffset over animationDuration seconds.
 * ResetCameraPos restarts that ease-in, and SetHero swaps the target but keeps the original
 * offset.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public Vector3 animationoffset = new Vector3(0, 3, 0);
    public float animationDuration = 2.0F;
    public GameObject Cam;
    private Transform Look;
    private Vector3 Offset;
    private Vector3 MoveVector;
    public float transition;
    
    void Start()
    {
        Look = Cam.transform; //Ini dapet transform camera.
        Offset = transform.position - Look.position; //Vector offset => jarak offset di kamera.
    }

    public void Hiding()
    {
        this.gameObject.SetActive(false);
    }

    public void Showing()
    {
        this.gameObject.SetActive(true);
    }

    public void SetHero(GameObject hero)
    {
        Cam = hero;
        Look = Cam.transform;
    }

    public void ResetCameraPos()
    {
        // Zeroing transition replays the ease-in from MoveVector + animationoffset.
        transition = 0f;
        animationoffset = new Vector3(0, 3, 0);
        animationDuration = 2.0f;
    }

    void Update()
    {
        if (Cam != null)
        {
            MoveVector = Look.position + Offset; //Jadi dapet posisi kamera jarak hadap belakang ? 
            if (Cam.name == "SideCamera")
            {
            }
            MoveVector.x = 0f;
            MoveVector.y = animationoffset.y;
            // Vector3.Lerp clamps transition to 1. With the defaults the camera starts 3 units
            // above its rest height and settles there after 2 seconds, and the still-growing
            // transition has no further effect.
            transform.position = Vector3.Lerp(MoveVector + animationoffset, MoveVector, transition);
            transition += Time.deltaTime * (1 / animationDuration);

        }
    }
}
