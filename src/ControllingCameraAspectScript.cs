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
        float h = 16.0f;
        float w = 9.0f;
        float targetAspect = h / w;
        float currentAspect = (float) Screen.width / (float) Screen.height;
        float ratio = currentAspect / targetAspect;

        Camera cam = GetComponent<Camera>();

        // A narrower screen gets bars at the top and bottom: on 4:3 the ratio is 1.333 / 1.778 =
        // 0.75, giving height 0.75 and y 0.125.
        if (ratio < 1.0f)
        {
            Rect halfScreen = cam.rect;
            halfScreen.width = 1.0f;
            halfScreen.height = ratio;
            halfScreen.x = 0;
            halfScreen.y = (1.0f - ratio) / 2.0f;

            cam.rect = halfScreen;
        }
        else
        {
            // A wider screen gets bars at the sides: a 21:9 screen gives ratio 1.3125, so width
            // 0.762 and x 0.119.
            float ratioInverse = 1.0f / ratio;
            Rect halfScreen = cam.rect;

            halfScreen.width = ratioInverse;
            halfScreen.height = 1.0f;

            halfScreen.x = (1.0f - ratioInverse) / 2.0f ;
            halfScreen.y = 0f;

            cam.rect = halfScreen;
        }
    }
}
