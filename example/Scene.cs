/*
 * Builds a two-paddle match in one constructor: a ball, paddles at x = -8 and 8, dead zones at -10
 * and 10, cameras, audio and UI texts, then fills each script's private fields by name with
 * Engine.Set. Every object exists before a field pointing at it is set. The public events, colors
 * and components let the start and the tests hook into the match.
 */
using System;
using Cinemachine;
using RD.Utility.Systems.AudioManager;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The game's scene, laid out in code as the Unity scene would hold it; the start and the tests both load it.
public class Scene
{
    public readonly Color WinnerColor = new(0f, 1f, 0f, 1f);
    public readonly Color LoseColor = new(1f, 0f, 0f, 1f);
    public readonly UnityEvent ImpactOnPaddle = new();
    public readonly UnityEvent Impact = new();
    public readonly UnityEvent Started = new();
    public readonly UnityEvent Ended = new();
    public readonly Ball Ball;
    public readonly PlayerController Player;
    public readonly AIController Bot;
    public readonly GameManager GameManager;
    public readonly Image WinnerPanel;
    public readonly Transform Camera;
    public readonly CinemachineVirtualCamera VirtualCamera;

    public Scene()
    {
        // Must come first: each new GameObject adds itself to the engine's list, which this
        // empties along with the axes, coroutines and contacts left by an earlier scene.
        Engine.LoadScene();
        ImpactOnPaddle.AddListener(() => Console.WriteLine("The ball hits a paddle"));
        // Added before any caller's listener, so this line prints first; a test expects it between
        // the winner text and the Win or Lose clip.
        Ended.AddListener(() => Console.WriteLine("The match has ended"));

        Ball = Box<Ball>("Ball", "Untagged", 0f, 0.3f, 0.3f);
        Ball.gameObject.AddComponent<TrailRenderer>();
        // Engine.Set matches private field names exactly, searching base types too; a name that
        // matches nothing throws NullReferenceException.
        Engine.Set(Ball, ("_maxInitialAngle", 0.3f), ("_moveSpeed", 8f), ("_onImpactOnPaddleEvent", ImpactOnPaddle), ("_onImpactEvent", Impact));
        Player = Box<PlayerController>("Player", "LeftPaddle", -8f, 0.3f, 2f);
        Bot = Box<AIController>("AI", "RightPaddle", 8f, 0.3f, 2f);
        Engine.Set(Bot, ("_ball", Ball.transform));
        // The ball overlaps a zone once |dx| * 2 < 0.3 + 1, so from x = 9.35 outward; the tests
        // drop it at 9.6 or -9.6.
        Engine.Set(Box<DeadZone>("Left Zone", "DeadZone", -10f, 1f, 100f), ("_zoneInfo", new ZoneInfo { ZonePosition = ZoneType.Left }));
        Engine.Set(Box<DeadZone>("Right Zone", "DeadZone", 10f, 1f, 100f), ("_zoneInfo", new ZoneInfo { ZonePosition = ZoneType.Right }));

        Camera = new GameObject("Main Camera").transform;
        Camera.position = new Vector3(0f, 0f, -10f);
        VirtualCamera = new GameObject("Shake Camera").AddComponent<CinemachineVirtualCamera>();
        VirtualCamera.enabled = false;
        Engine.Set(new GameObject("Camera Shake").AddComponent<CameraShakeController>(), ("_camera", Camera), ("_virtualCamera", VirtualCamera));

        var audio = new GameObject("Audio");
        audio.AddComponent<AudioSource>();
        var clips = Array.ConvertAll(new[] { "Hit", "Point", "Win", "Lose" }, name => new AudioClip { name = name });
        Engine.Set(audio.AddComponent<AudioManager>(), ("_groups", new[] { new AudioManager.AudioGroup { Key = "SFX", Clips = clips } }));

        var countdownPanel = new GameObject("Countdown Panel");
        WinnerPanel = new GameObject("Winner Panel").AddComponent<Image>();
        GameManager = new GameObject("Game Manager").AddComponent<GameManager>();
        Engine.Set(GameManager, ("_ball", Ball), ("_countdownPanel", countdownPanel), ("_countdownText", Text("Countdown")),
            ("_leftPlayerScoreText", Text("Player Score")), ("_rightPlayerScoreText", Text("AI Score")),
            ("_winnerColor", WinnerColor), ("_loseColor", LoseColor), ("_winnerPanel", WinnerPanel), ("_winnerText", Text("Winner")),
            ("_audioSettings", new AudioManager.AudioSettings()), ("_onGameStartedEvent", Started), ("_onGameEndedEvent", Ended));
    }

    /// <summary>
    /// The collider and body go on before T, so they already exist when AddComponent runs T's
    /// Awake.
    /// </summary>
    private static T Box<T>(string name, string tag, float x, float width, float height) where T : Component, new()
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, 0f);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        box.AddComponent<Rigidbody2D>();
        return box.AddComponent<T>();
    }

    private static TMP_Text Text(string name) => new GameObject(name).AddComponent<TMP_Text>();
}
