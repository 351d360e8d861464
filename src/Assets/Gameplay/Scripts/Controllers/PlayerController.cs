/*
 * Moves the player paddle from the Vertical input axis, which is read each frame and applied each
 * physics step.
 */
using UnityEngine;

public class PlayerController : PlatformMovement
{
    private float _verticalAxis;

    private void Update()
    {
        _verticalAxis = Input.GetAxis("Vertical");
    }

    private void FixedUpdate()
    {
        UpdateMovement(_verticalAxis);
    }
}
