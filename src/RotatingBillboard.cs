/*
 * Picks one of eight sprites, one for each 45 degree sector of the angle between this object's
 * forward and the direction to cam. This makes a flat sprite look like it turns with the viewer.
 * sprites needs at least eight entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RotatingBillboard : MonoBehaviour
{
    public float angle;
    
    public Transform cam;
    public SpriteRenderer render;
    public Sprite[] sprites;
    void Update()
    {
        Vector3 targetDir = new Vector3(cam.position.x, cam.position.y, cam.position.z) - transform.position;

        // If the camera is straight ahead, the angle is 0 and sprites[0] shows. If it is straight
        // behind, the angle is 180 and sprites[4] shows.
        angle = Vector3.SignedAngle(targetDir, transform.forward, Vector3.up);

        if(angle > -22.5f && angle < 22.6f)
        {
            // The upper bound is 22.6, not 22.5, so angles from 22.5 up to 22.6 still land here.
            render.sprite = sprites[0];
        }
        else if(angle >= 22.6f && angle < 67.5f)
        {
            render.sprite = sprites[1];
        }
        else if (angle >= 67.5f && angle < 112.5f)
        {
            render.sprite = sprites[2];
        }
        else if (angle >= 112.5f && angle < 157.5f)
        {
            render.sprite = sprites[3];
        }
        else if (angle <= -157.5 || angle >= 157.5f)
        {
            render.sprite = sprites[4];
        }
        else if (angle >= -157.5f && angle < -112.5f)
        {
            render.sprite = sprites[5];
        }
        else if (angle >= -112.5f && angle < -67.5f)
        {
            render.sprite = sprites[6];
        }
        else if (angle >= -67.5f && angle <= -22.5f)
        {
            // An angle of exactly -22.5 falls here, since the first branch needs it strictly
            // greater.
            render.sprite = sprites[7];
        }


    }
}
