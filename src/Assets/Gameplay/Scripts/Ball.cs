/*
 * Drives the ball. It launches left at a fixed speed, bounces off paddles at a random vertical
 * slope, and on touching a dead zone credits a point and respawns at the origin. The GameManager
 * state event switches collision handling on or off and freezes the ball at the origin on every
 * change. Play therefore only moves once Push is called after enabling.
 */
using UnityEngine;
using UnityEngine.Events;
using RD.Utility;
using System.Threading.Tasks;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(TrailRenderer))]
public class Ball : MonoBehaviour
{
    [Header("[CONFIG]")]
    [SerializeField] private float _maxInitialAngle;
    [SerializeField] private float _moveSpeed;

    [Header("[EVENTS]")]
    [SerializeField] private UnityEvent _onImpactOnPaddleEvent;
    [SerializeField] private UnityEvent _onImpactEvent;

    private Rigidbody2D _rb;
    private TrailRenderer _trailRenderer;
    private CameraShakeController _cameraShake;
    private const string _leftPaddleTag = "LeftPaddle";
    private const string _rightPaddleTag = "RightPaddle";
    private const string _deadZoneTag = "DeadZone";
    /// <summary>
    /// Set only by the GameManager state event; while false, collisions fire no events and score
    /// nothing.
    /// </summary>
    private bool _enabled;

    private void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _trailRenderer = GetComponent<TrailRenderer>();
        _cameraShake = Exposed<CameraShakeController>.main;

        Init();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!_enabled)
        {
            return;
        }

        // Fires for every enabled collision, dead zones included, before the tag checks.
        _onImpactEvent?.Invoke();

        if (collision.collider.CompareTag(_leftPaddleTag))
        {
            PaddleCollision(Vector2.right);
        }
        else if (collision.collider.CompareTag(_rightPaddleTag))
        {
            PaddleCollision(Vector2.left);
        }
        else if (collision.collider.CompareTag(_deadZoneTag))
        {
            CheckScore(collision.collider);
            ResetPosition();
        }
    }

    /// <summary>
    /// Launches straight left at _moveSpeed; GameManager calls it after raising the enable event,
    /// because that event's handler zeroes the velocity.
    /// </summary>
    public void Push()
    {
        ChangeVelocity(Vector2.left);
    }

    private void Init()
    {
        // Listen for game state changes
        GameManager.OnGameChangeEvent += (e) =>
        {
            _enabled = e;
            FreezeBall();
        };
    }

    private void PaddleCollision(Vector2 direction)
    {
        _cameraShake.PlayShake();
        ChangeAngle(direction);

        _onImpactOnPaddleEvent?.Invoke();
    }

    private void ChangeAngle(Vector2 direction)
    {
        // The paddle side sets x to ±1 and y is random, and the vector is not normalized, so
        // direction (1, 0.5) with _moveSpeed 10 gives velocity (10, 5).
        direction.y = Random.Range(-_maxInitialAngle, _maxInitialAngle);

        ChangeVelocity(direction);
    }

    private void ChangeVelocity(Vector2 direction)
    {
        _rb.velocity = direction * _moveSpeed;
    }

    /// <summary>
    /// Colliders never registered with ZoneVault score nothing; a Left zone credits the bot and a
    /// Right zone the player.
    /// </summary>
    private void CheckScore(Collider2D collider)
    {
        // Zone verification
        ZoneVault.GetZone(collider, (ZoneInfo zoneInfo) =>
        {
            // Position verification
            switch (zoneInfo.ZonePosition)
            {
                case ZoneType.Left: Exposed<GameManager>.main.BotScore++; break;
                case ZoneType.Right: Exposed<GameManager>.main.PlayerScore++; break;
            }
        });
    }

    private async void ResetPosition()
    {
        // The trail is off while the ball jumps to the origin, so the jump draws no streak.
        _trailRenderer.enabled = false;

        FreezeBall();
        await Task.Delay(3000);
        // Relaunches after 3 s only if the game is still running; a game end in the meantime
        // leaves the ball at rest.
        if (_enabled)
        {
            ChangeVelocity(Vector2.left);
        }

        _trailRenderer.enabled = true;
    }

    private void FreezeBall()
    {
        transform.position = Vector3.zero;
        _rb.velocity = Vector3.zero;
    }
}
