using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the first scene, steps frames at a fixed length, reports the
/// touch, the player's contacts and the app going to the background, and answers the typed
/// commands. While the world's "Moving" loop runs, each time round it delivers the room's
/// SpawnObstacleTrigger contact, as the scene's trigger would.
/// </summary>
public class Host
{
	public const float FrameLength = 0.02f;

	public Host(string saveFolder, int seed)
	{
		Engine.Reset(saveFolder, seed);
		Scenes.Register();
		Engine.LoadScene("LoadingScene");
		// The loading scene loads the game scene, whose scripts start on the frame after.
		Frame();
		Frame();
	}

	public void Frame()
	{
		GameObject world = GameObject.Find("World");
		AnimationState moving = world == null ? null : world.animation["Moving"];
		float before = moving == null ? 0f : moving.time;
		Engine.Step(FrameLength);
		if (moving != null && moving.speed > 0f && moving.time < before) {
			Engine.Contact(world, GameObject.Find("SpawnObstacleTrigger"), true);
		}
	}

	public void Wait(float seconds)
	{
		int frames = (int)System.Math.Round(seconds / FrameLength);
		for (int i = 0; i < frames; i++) {
			Frame();
		}
	}

	// Runs one command and returns what it has to say, or an empty string.
	public string Run(string command)
	{
		string[] words = command.Trim().Split(new char[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
			case "wait":
				Wait(float.Parse(argument, CultureInfo.InvariantCulture));
				return string.Empty;
			case "down":
			case "up":
				Engine.Touch(words[0] == "down");
				Frame();
				return string.Empty;
			case "press":
				return Press(argument);
			case "hit":
			case "leave":
				return Contact(argument, words[0] == "hit");
			case "pause":
			case "resume":
				Engine.ApplicationPause(words[0] == "pause");
				return string.Empty;
			case "screen":
				return Screen();
			case "":
				return string.Empty;
		}
		return "unknown command: " + words[0];
	}

	// A shown button whose collider is off takes no touch.
	private string Press(string name)
	{
		foreach (GameObject go in Engine.Objects) {
			UIButton button = go.GetComponent<UIButton>();
			if (go.name == name && button != null && Shown(go)) {
				if (go.collider != null && !go.collider.enabled) {
					return "button " + name + " takes no touch: its collider is off";
				}
				button.Press();
				return string.Empty;
			}
		}
		return "no button " + name + " shown";
	}

	// The player's colliders meet the nearest live object with the tag front to back: the
	// crown's reach first, then the body.
	private string Contact(string tag, bool enter)
	{
		GameObject body = GameObject.Find("Player Collision");
		GameObject target = null;
		float nearest = float.MaxValue;
		foreach (GameObject go in Engine.Objects) {
			Vector3 offset = go.transform.position - body.transform.position;
			float distance = offset.x * offset.x + offset.y * offset.y;
			if (go.tag == tag && go.active && go.collider != null && go.collider.enabled && distance < nearest) {
				target = go;
				nearest = distance;
			}
		}
		if (target == null) {
			return "no " + tag + " there";
		}
		Engine.Contact(GameObject.Find("Crown Collision"), target, enter);
		if (!Engine.Contact(body, target, enter)) {
			return target == null ? tag + " taken by the crown" : "no contact: a collider is off";
		}
		return string.Empty;
	}

	// An object is shown while it and its parents are active and every panel above it is in.
	public static bool Shown(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			UIPanel panel = t.gameObject.GetComponent<UIPanel>();
			if (!t.gameObject.active || (panel != null && !panel.controlIsEnabled)) {
				return false;
			}
		}
		return true;
	}

	// Each shown panel with its texts (and their colour when not white), buttons and drawn objects'
	// materials, the buttons outside panels, and the prompts.
	public string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Engine.Objects) {
			UIPanel panel = go.GetComponent<UIPanel>();
			bool topLevel = go.transform.parent == null || go.transform.parent.GetComponent<UIPanel>() == null;
			if (panel != null && topLevel && Shown(go)) {
				screen.AppendLine("[" + go.name + "]");
				Describe(go.transform, screen);
			} else if (go.transform.parent == null && panel == null) {
				if (go.GetComponent<UIButton>() != null && Shown(go)) {
					screen.AppendLine("(" + go.name + ")");
				}
				if (go.GetComponent<ScreenPrompt>() != null && go.renderer.enabled) {
					screen.AppendLine("<" + go.name + ">");
				}
			}
		}
		return screen.ToString().TrimEnd();
	}

	private static void Describe(Transform parent, StringBuilder screen)
	{
		for (int i = 0; i < parent.childCount; i++) {
			GameObject child = parent.GetChild(i).gameObject;
			if (!Shown(child)) {
				continue;
			}
			SpriteText text = child.GetComponent<SpriteText>();
			UIListItem item = child.GetComponent<UIListItem>();
			if (text != null) {
				string color = text.color.Equals(Color.white) ? string.Empty : " " + text.color;
				screen.AppendLine("  " + child.name + ": " + text.Text + color);
			} else if (item != null) {
				screen.AppendLine("  (" + child.name + ") " + item.Text);
			} else if (child.GetComponent<UIButton>() != null) {
				screen.AppendLine("  (" + child.name + ")");
			}
			if (child.renderer != null && child.renderer.enabled) {
				screen.AppendLine("  " + child.name + " [" + child.renderer.material.name + "]");
			}
			Describe(child.transform, screen);
		}
	}
}
