/*
 * Provides shared paddle movement. Start subscribes to the game state event, caches the
 * Rigidbody2D and fixes the vertical limits. Subclasses then feed an axis into UpdateMovement each
 * physics step, and an overriding Start must call this one first.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public abstract class PlatformMovement : MonoBehaviour
{
    [SerializeField] private float _distance = 4.1f;
    [SerializeField] private float _gizmosSize = .1f;
    [SerializeField] private float _movementSpeed = 300;

    private Rigidbody2D _rb;
    private float _topPoint;
    private float _bottomPoint;
    private bool _enabled;

    protected virtual void Start()
    {
        ListenGameChangeEvent();
        GetComponents();
        // Limits come from the starting height, so a start at y 0 with _distance 4.1 allows -4.1
        // to 4.1.
        SetupClampPoints();
    }

    /// <summary>
    /// Set-up the move state
    /// </summary>
    private void ListenGameChangeEvent()
    {
        GameManager.OnGameChangeEvent += (e) =>
        {
            _enabled = e;
        };
    }

    private void GetComponents()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    private void SetupClampPoints()
    {
        _topPoint = transform.position.y + _distance;
        _bottomPoint = transform.position.y - _distance;
    }

    internal void UpdateMovement(float verticalAxis)
    {
        if (!_enabled)
        {
            return;
        }

        // With zero vertical velocity, _movementSpeed 300, axis 1 and a 0.02 s step this gives 6;
        // an axis of 0 stops the paddle.
        _rb.velocity = new Vector2(_rb.velocity.x, (_rb.velocity.y + _movementSpeed) * verticalAxis * Time.fixedDeltaTime);

        // Snaps the paddle back inside the limits after the velocity is set.
        transform.position = new Vector3
            (transform.position.x, Mathf.Clamp(transform.position.y, _bottomPoint, _topPoint));
    }
}
