using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started through the example's host, with a save folder of its own and a seeded Random.
/// </summary>
public class Play : IDisposable
{
	public readonly Host host;
	public readonly string folder;
	private readonly StringWriter log = new StringWriter();
	private readonly TextWriter console = Console.Out;

	public Play(string folder = null)
	{
		this.folder = folder ?? Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(log);
		host = new Host(this.folder, 7);
		host.Wait(0.5f);
	}

	// Runs the commands and returns what they answered, one a line.
	public string Do(params string[] commands)
	{
		string answers = string.Empty;
		foreach (string command in commands) {
			answers += host.Run(command) + "\n";
		}
		return answers.Trim();
	}

	public string Log { get { return log.ToString(); } }
	public string Screen { get { return host.Screen(); } }

	public string Text(string name)
	{
		return Find(name).GetComponent<SpriteText>().Text;
	}

	public GameObject Find(string name)
	{
		foreach (GameObject go in Engine.Objects) {
			if (go.name == name) {
				return go;
			}
		}
		return null;
	}

	public T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	// Waits, a frame at a time, until the condition holds; fails after the given seconds.
	public void WaitFor(Func<bool> condition, float seconds = 60f)
	{
		for (float t = 0f; !condition(); t += Host.FrameLength) {
			Assert.True(t < seconds, "waited " + seconds + "s in vain");
			host.Frame();
		}
	}

	// A live object with the tag, as the hit command would find it.
	public bool There(string tag)
	{
		foreach (GameObject go in Engine.Objects) {
			if (go.tag == tag && go.active && go.collider != null && go.collider.enabled) {
				return true;
			}
		}
		return false;
	}

	public void StartRun(string hat = "No Hat")
	{
		Do("press Menu Button", "press " + hat);
		if (hat != "No Hat") {
			Do("press Yes");
		}
		host.Wait(1.5f);
	}

	// Runs until the world has spawned an upper obstacle, clears it and returns its hazard's tag.
	public string ClearObstacle()
	{
		string[] kinds = { "Laser", "DeathPole", "Spikes", "Anvil", "Bomb" };
		WaitFor(() => System.Array.Exists(kinds, kind => There(kind + "Cleared")));
		string found = System.Array.Find(kinds, kind => There(kind + "Cleared"));
		Do("hit " + found + "Cleared");
		return found;
	}

	// The tag of a live piece of loot, once the spawner has dropped one.
	public string Loot()
	{
		string[] kinds = { "Gem", "Money", "Piggy", "GoldenPiggy" };
		WaitFor(() => System.Array.Exists(kinds, There), 5f);
		return System.Array.Find(kinds, There);
	}

	// Puts a copy of the scene's own prefab in play, as a room or the loot spawner would.
	public void Spawn(string kind)
	{
		WorldMovement world = Get<WorldMovement>("World");
		LootSpawner spawner = Get<LootSpawner>("Loot Spawner");
		GameObject[] prefabs = { world.checkpointObstacle, spawner.gems[0], spawner.cash, spawner.piggy, spawner.egg };
		GameObject prefab = System.Array.Find(world.upperObstacles, o => o.name == kind + " Obstacle")
			?? System.Array.Find(prefabs, o => o.name == kind || o.name == kind + " Loot");
		UnityEngine.Object.Instantiate(prefab);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (Directory.Exists(folder)) {
			Directory.Delete(folder, true);
		}
	}
}
