/*
 * Steers the computer paddle toward the ball's height. Update eases a vertical axis only while the
 * ball is within _followDistance, and FixedUpdate hands that axis to the base movement. A
 * coroutine randomly switches how fast the easing runs.
 */
using System.Collections;
using UnityEngine;

public class AIController : PlatformMovement
{
    [Header("[REFERENCES]")]
    [SerializeField] private Transform _ball;

    [Header("[SMOOTH-MOVEMENT]")]
    [SerializeField] private float _minSmoothSpeedRange = 1.3f;
    [SerializeField] private float _maxSmoothSpeedRange = 2f;

    [Header("[DISTANCES]")]
    [SerializeField] private float _followDistance = 5f;

    [Header("[PROBABILITIES]")]
    [SerializeField] private float _smoothProbabilityDelay = 8f;
    [SerializeField] private int _aggressiveProbability = 3;

    private float _smoothSpeed = 2f;
    private float _verticalAxis;

    protected override void Start()
    {
        base.Start();

        StartCoroutine(SmoothMovement());
    }

    private void Update()
    {
        // When the ball is farther away the axis is not updated, so the paddle keeps moving with
        // its last value.
        CheckingDistance(() =>
        {
            Movement();

        });

    }

    private void FixedUpdate()
    {
        UpdateMovement(_verticalAxis);
    }

    private void CheckingDistance(System.Action callback)
    {
        if (Vector2.Distance(_ball.position, transform.position) <= _followDistance)
        {
            callback.Invoke();
        }
    }

    private void Movement()
    {
        // Within 0.3 units of the ball's height the axis drops to 0; outside that band it eases
        // toward ±1, so from 0 with deltaTime 0.016 and _smoothSpeed 2 it reaches 0.032 after one
        // frame.
        if (_ball.position.y > transform.position.y + .3f)
        {
            _verticalAxis = Mathf.Lerp(_verticalAxis, 1, Time.deltaTime * _smoothSpeed);
        }
        else if (_ball.position.y < transform.position.y - .3f)
        {
            _verticalAxis = Mathf.Lerp(_verticalAxis, -1, Time.deltaTime * _smoothSpeed);
        }
        else
        {
            _verticalAxis = 0;
        }
    }

    private IEnumerator SmoothMovement()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(.5f, _smoothProbabilityDelay));

            // The int overload of Range excludes its upper bound, so with _aggressiveProbability 3
            // the slower speed is picked one time in three.
            _smoothSpeed = Random.Range(0, _aggressiveProbability) == 0 ?
                _minSmoothSpeedRange : _maxSmoothSpeedRange;
        }
    }
}
