/*
 * Scrolls its object vertically with a physics force taken from a mouse drag, a touch drag or the
 * W and S keys, and keeps its y position between -300 and 0. Update only records the latest input
 * and raises a flag; FixedUpdate applies the force once and clears the flag.
 */
#region

using UnityEngine;

#endregion

public class ScrollView : MonoBehaviour
{
    private Vector2 touchDelta;
    private Transform myTransform;
    private Rigidbody myRigidbody;
    private bool _addingForce;

    private void Awake()
    {
        myTransform = transform;
        myRigidbody = rigidbody;

    }

    private void Update()
    {
        if (Input.GetMouseButton(0) && Input.GetAxis("Mouse Y") != 0)
        {
            _addingForce = true;
            touchDelta = new Vector2(0, Input.GetAxis("Mouse Y"));
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                _addingForce = true;
                touchDelta = Input.GetTouch(0).deltaPosition;
            }
        }

        // Checked last, so a held key overrides mouse or touch input from the same frame. S gives
        // a delta of 5, W a delta of -5.
        if (Input.GetKey(KeyCode.S))
        {
            _addingForce = true;
            touchDelta = new Vector2(0, 5);
        }
        else
            if (Input.GetKey(KeyCode.W))
            {
                _addingForce = true;
                touchDelta = new Vector2(0, -5);
            }
    }

    private void FixedUpdate()
    {
        if (_addingForce)
        {
            // The y delta is scaled by 1000, so W adds a force of -5000 on y. If several frames
            // pass between physics steps, only the last recorded delta is applied.
            myRigidbody.AddForce(new Vector3(0, touchDelta.y * 1000, 0));
            _addingForce = false;
        }

        // The clamp runs after the force is added. Any y above 0 becomes 0 and any y below -300
        // becomes -300, while the velocity is left as it is.
        if (myTransform.position.y > 0)
        {
            myTransform.position = new Vector3(myTransform.position.x, 0, myTransform.position.z);
        }
        else
        {
            if (myTransform.position.y < -300)
            {
                myTransform.position = new Vector3(myTransform.position.x, -300, myTransform.position.z);
            }
        }
    }
}
