/*
 * Drives the match frame by frame: each test gets a fresh Scene, which also clears the engine,
 * with the console redirected into a StringWriter for matching printed lines. Tests set inputs,
 * scores or the ball's position directly, advance time with Engine.Run at 0.02 s a frame, and
 * assert on scores, positions, velocities, panel state and output order.
 */
using System;
using System.IO;
using RD.Utility;
using RD.Utility.Systems.AudioManager;
using UnityEngine;
using Xunit;

public class GameTests
{
    private readonly StringWriter _screen = new();
    private readonly Scene _scene = new();

    public GameTests()
    {
        Console.SetOut(_screen);
    }

    private Rigidbody2D BallBody => _scene.Ball.GetComponent<Rigidbody2D>();

    private void Play()
    {
        _scene.GameManager.PlayGame();
        // 3.1 s is 155 frames, past the countdown; the first test sees the serve arrive between
        // 2.9 s and 3.1 s.
        Engine.Run(3.1f);
    }

    [Fact]
    public void PlayGameResetsTheMatchCountsDownAndServesLeft()
    {
        var started = 0;
        _scene.Started.AddListener(() => started++);
        // Set just before PlayGame, which the next asserts show clearing both at once, while
        // Started waits for the countdown.
        _scene.GameManager.BotScore = 4;
        _scene.WinnerPanel.gameObject.SetActive(true);

        _scene.GameManager.PlayGame();

        Assert.Equal((0, 0), (_scene.GameManager.PlayerScore, _scene.GameManager.BotScore));
        Assert.False(_scene.WinnerPanel.gameObject.activeSelf);
        Engine.Run(2.9f);
        Assert.Equal(0, started);
        Engine.Run(0.2f);
        Assert.Contains("Countdown: 3\nCountdown: 2\nCountdown: 1\nCountdown: Go!\n", _screen.ToString());
        Assert.Equal(1, started);
        Assert.True(BallBody.velocity.x < 0);
    }

    [Fact]
    public void PlayerPaddleFollowsTheAxisOnlyDuringAMatchAndStopsAtItsReach()
    {
        Engine.Axes["Vertical"] = 1f;
        Engine.Run(0.5f);
        Assert.Equal(0f, _scene.Player.transform.position.y);

        Play();
        Engine.Run(2f);

        Assert.InRange(_scene.Player.transform.position.y, 4f, 4.3f);
    }

    [Fact]
    public void AIPaddleFollowsTheBallOnlyWithinItsFollowDistance()
    {
        Play();
        Engine.Run(0.5f);
        Assert.Equal(0f, _scene.Bot.transform.position.y);

        BallBody.velocity = Vector3.zero;
        _scene.Ball.transform.position = new Vector3(5f, 3f);
        Engine.Run(1f);

        Assert.True(_scene.Bot.transform.position.y > 1f);
    }

    [Fact]
    public void BallBouncesOffAPaddleAndShakesTheCamera()
    {
        var impacts = 0;
        var paddleImpacts = 0;
        _scene.Impact.AddListener(() => impacts++);
        _scene.ImpactOnPaddle.AddListener(() => paddleImpacts++);
        // Moved off its start so the last assert shows the shake returns the camera to (0, 0,
        // -10), not to where it stood.
        _scene.Camera.position = new Vector3(1f, 1f, -10f);
        Play();

        // Boxes 0.3 wide touch when their x differ by under 0.3, so the ball served left meets the
        // paddle at x = -8 once it passes x = -7.7.
        Engine.Run(1f);

        Assert.Equal((1, 1), (impacts, paddleImpacts));
        Assert.True(BallBody.velocity.x > 0);
        Assert.True(_scene.VirtualCamera.enabled);
        Engine.Run(0.4f);
        Assert.False(_scene.VirtualCamera.enabled);
        Assert.Equal(new Vector3(0f, 0f, -10f), _scene.Camera.position);
    }

    [Fact]
    public void BallInADeadZoneScoresForTheOtherSideAndIsServedAgain()
    {
        // Tagged DeadZone but without a DeadZone script; the last steps drop the ball on it and
        // expect no point.
        new GameObject("Stray Zone") { tag = "DeadZone" }.AddComponent<BoxCollider2D>().transform.position = new Vector3(0f, 20f);
        Play();

        // |-9.6 + 10| * 2 = 0.8 < 0.3 + 1, so the ball overlaps the left zone on the next frame,
        // and the AI scores.
        _scene.Ball.transform.position = new Vector3(-9.6f, 0f);
        Engine.Run(0.1f);
        Assert.Equal((0, 1), (_scene.GameManager.PlayerScore, _scene.GameManager.BotScore));
        Assert.EndsWith("AI Score: 1\nAudio plays Point\n", _screen.ToString());
        Assert.Equal((Vector3.zero, (Vector2)Vector3.zero), (_scene.Ball.transform.position, BallBody.velocity));
        Engine.Run(3.1f);
        Assert.True(BallBody.velocity.x < 0);

        _scene.Ball.transform.position = new Vector3(9.6f, 0f);
        Engine.Run(0.1f);
        _scene.Ball.transform.position = new Vector3(0f, 20f);
        Engine.Run(0.1f);
        Assert.Equal((1, 1), (_scene.GameManager.PlayerScore, _scene.GameManager.BotScore));
    }

    [Theory]
    [InlineData(true, "Player wins!", "Win")]
    [InlineData(false, "You lose!", "Lose")]
    public void MatchEndsAtElevenWithALeadOfTwo(bool playerWins, string message, string clip)
    {
        var game = _scene.GameManager;
        Action<int> winner = playerWins ? score => game.PlayerScore = score : score => game.BotScore = score;
        Action<int> loser = playerWins ? score => game.BotScore = score : score => game.PlayerScore = score;
        Play();

        // 11 to 10 lacks the two-point lead and setting scores raises nothing; the point below
        // makes 12 to 10 and ends the match.
        loser(10);
        winner(11);
        Assert.DoesNotContain("Winner", _screen.ToString());
        _scene.Ball.transform.position = new Vector3(playerWins ? 9.6f : -9.6f, 0f);
        Engine.Run(0.1f);

        Assert.Contains($"Winner: {message}\nThe match has ended\nAudio plays {clip}\n", _screen.ToString());
        Assert.Equal(playerWins ? _scene.WinnerColor : _scene.LoseColor, _scene.WinnerPanel.color);
        // With the axis held for 3.5 s, the asserts show no new serve and no paddle move after the
        // end.
        Engine.Axes["Vertical"] = 1f;
        Engine.Run(3.5f);
        Assert.Equal((Vector3.zero, 0f), (_scene.Ball.transform.position, _scene.Player.transform.position.y));
        game.PlayGame();
        Assert.Equal((0, 0), (game.PlayerScore, game.BotScore));
    }

    [Fact]
    public void AudioManagerPlaysTheClipOfTheKeysGroupAtTheIndexWithTheSettings()
    {
        var settings = new AudioManager.AudioSettings { Volume = 0.5f, Pitch = 2f };

        // main was set when Scene added the AudioManager, since AddComponent runs Awake at once;
        // no frame is needed.
        Exposed<AudioManager>.main.PlayAudio("SFX", 2, new Vector3(1f, 2f), settings);

        var source = Exposed<AudioManager>.main.GetComponent<AudioSource>();
        Assert.Equal(("Win", 0.5f, 2f, new Vector3(1f, 2f)), (source.clip.name, source.volume, source.pitch, source.transform.position));
    }
}
