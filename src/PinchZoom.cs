/*
 * Scales a target transform with a two-finger pinch by comparing, each frame, the fingers' current
 * distance with their distance one frame earlier.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour {

    [SerializeField]
    private Transform _targetObject = null;
    public float perspectiveZoomSpeed = 0.2f;  
    public float orthoZoomSpeed = 0.2f;        

    void Update()
    {
        // Any other touch count, a third finger included, leaves the scale unchanged.
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Subtracting this frame's movement recovers where each finger was in the previous
            // frame.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // This is positive when the fingers move apart. For example, going from 290 to 300
            // apart gives 10, which adds 2 to the scale at speed 0.2.
            float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;

            float x = _targetObject.localScale.x;
            float y = _targetObject.localScale.y;

            x += deltaMagnitudeDiff * orthoZoomSpeed;
            y += deltaMagnitudeDiff * orthoZoomSpeed;

            // Clamping keeps both axes between 1 and 2; for example, 1.9 plus 2 stops at 2.
            x = Mathf.Clamp(x, 1.0f, 2.0f);
            y = Mathf.Clamp(y, 1.0f, 2.0f);

            // Z is set to 1, not carried over from the old scale.
            _targetObject.localScale = new Vector3(x,y,1);
        }
    }
}
