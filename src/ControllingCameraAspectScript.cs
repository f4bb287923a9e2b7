/*
 * Fits the camera's viewport to a centred 16:9 area, once at start, adding bars at the top and
 * bottom or at the sides.
 */
using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        float w = 16.0f;
        float h = 9.0f;
        float targetAspect = w / h;
        float currentAspect = (float) Screen.width / Screen.height;
        float ratio = currentAspect / targetAspect;

        Camera cam = GetComponent<Camera>();

        // A narrower screen gets bars at the top and bottom: on 4:3 the ratio is 1.333 / 1.778 =
        // 0.75, giving height 0.75 and y 0.125.
        if (ratio < 1.0f)
        {
            Rect viewport = cam.rect;
            viewport.width = 1.0f;
            viewport.height = ratio;
            viewport.x = 0;
            viewport.y = (1.0f - ratio) / 2.0f;

            cam.rect = viewport;
        }
        else
        {
            // A wider screen gets bars at the sides: a 21:9 screen gives ratio 1.3125, so width
            // 0.762 and x 0.119.
            float ratioInverse = 1.0f / ratio;
            Rect viewport = cam.rect;

            viewport.width = ratioInverse;
            viewport.height = 1.0f;

            viewport.x = (1.0f - ratioInverse) / 2.0f ;
            viewport.y = 0f;

            cam.rect = viewport;
        }
    }
}
