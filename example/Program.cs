/*
 * Plays one match from the scene, taking the Vertical axis from the first argument.
 */
using System.Globalization;
using UnityEngine;

var scene = new Scene();
var ended = false;
scene.Ended.AddListener(() => ended = true);
Engine.Axes["Vertical"] = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 0f;
scene.GameManager.PlayGame();
Engine.Run(() => ended);
