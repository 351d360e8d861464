/*
 * Runs a match. PlayGame counts down, enables play through the static OnGameChangeEvent and
 * launches the ball. The score properties, which the ball increments, update their text and check
 * for a winner. Raising the event with false, at countdown start and at game end, stops the
 * paddles and freezes the ball. _isGameStarted keeps score resets from running checks or sounds.
 */
using System.Collections;
using RD.Utility;
using RD.Utility.Systems.AudioManager;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameManager : Exposed<GameManager>
{
    [Header("[BALL]")]
    [SerializeField] private Ball _ball;

    [Header("[COUNTDOWN]")]
    [SerializeField] private GameObject _countdownPanel;
    [SerializeField] private TMP_Text _countdownText;

    [Header("[SCORE]")]
    [SerializeField] private TMP_Text _leftPlayerScoreText;
    [SerializeField] private TMP_Text _rightPlayerScoreText;

    [Header("[WINNER]")]
    [SerializeField] private Color _winnerColor;
    [SerializeField] private Color _loseColor;
    [SerializeField] private Image _winnerPanel;
    [SerializeField] private TMP_Text _winnerText;

    [Header("[AUDIO]")]
    [SerializeField] private string _audioKey = "SFX";
    [SerializeField] private AudioManager.AudioSettings _audioSettings;

    [Header("[EVENTS]")]
    [SerializeField] private UnityEvent _onGameStartedEvent;
    [SerializeField] private UnityEvent _onGameEndedEvent;

    private AudioManager _audioManager;
    private int _currentLeftScore;
    private int _currentRightScore;
    /// <summary>
    /// A side wins at 11 or more only with a lead of at least 2, so 11-9 ends the game, 11-10 does
    /// not, and 12-10 does.
    /// </summary>
    private const int _reachScore = 11;
    private bool _isGameStarted = false;

    public static event System.Action<bool> OnGameChangeEvent;

    public int PlayerScore
    {
        get => _currentLeftScore;
        set
        {
            _currentLeftScore = value;
            _leftPlayerScoreText.text = _currentLeftScore.ToString();

            // Resets made during the countdown stop here, so zeroing the scores plays no sound and
            // checks nothing.
            if (!_isGameStarted)
            {
                return;
            }

            CheckScores();
            // Runs after CheckScores, so on a winning point the win or lose clip plays and then
            // this one.
            PlayAudio(1);
        }
    }
    public int BotScore
    {
        get => _currentRightScore;
        set
        {
            _currentRightScore = value;
            _rightPlayerScoreText.text = _currentRightScore.ToString();

            if (!_isGameStarted)
            {
                return;
            }

            CheckScores();
            PlayAudio(1);
        }
    }

    private void Start()
    {
        _audioManager = Exposed<AudioManager>.main;
    }

    public void PlayGame()
    {
        StartCoroutine(StartCountdown());
    }

    private IEnumerator StartCountdown()
    {
        // Disables the paddles and freezes the ball before the scores are reset.
        OnGameChangeEvent?.Invoke(false);

        PlayerScore = 0;
        BotScore = 0;

        _winnerPanel.gameObject.SetActive(false);
        _countdownPanel.SetActive(true);

        // Shows 3, 2 and 1 at half-second steps, then Go! after another half second, held for 1 s,
        // for 3 s in all.
        for (int i = 3; i > 0; i--)
        {
            yield return new WaitForSeconds(.5f);

            _countdownText.text = i.ToString();
        }

        yield return new WaitForSeconds(.5f);

        _countdownText.text = "Go!";

        yield return new WaitForSeconds(1f);

        _countdownPanel.SetActive(false);

        // Enabling must come before Push, because the ball's state handler zeroes its velocity.
        OnGameChangeEvent?.Invoke(true);

        _ball.Push();

        _onGameStartedEvent?.Invoke();

        // Set last, so only points scored after launch are checked and sounded.
        _isGameStarted = true;
    }

    private void CheckScores()
    {
        if (_currentLeftScore >= _reachScore && _currentLeftScore - _currentRightScore >= 2)
        {
            GameEnd(_winnerColor, "Player wins!");

            PlayAudio(2);
        }
        else if (_currentRightScore >= _reachScore && _currentRightScore - _currentLeftScore >= 2)
        {
            GameEnd(_loseColor, "You lose!");

            PlayAudio(3);
        }
    }

    private void GameEnd(Color color, string message)
    {
        _winnerPanel.gameObject.SetActive(true);
        _winnerPanel.color = color;
        _winnerText.text = message;

        _onGameEndedEvent?.Invoke();

        // Freezes the ball at the origin and stops the paddles until PlayGame is called again.
        OnGameChangeEvent?.Invoke(false);

        _isGameStarted = false;
    }

    private void PlayAudio(int i)
    {
        _audioManager.PlayAudio(_audioKey, i, Vector3.zero, _audioSettings);
    }
}
