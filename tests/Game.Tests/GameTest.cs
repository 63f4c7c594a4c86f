using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NekoKaidan;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts a new run from Engine.Reset: a campaign document running from yesterday to
	/// tomorrow, then the example's scenes from Home.
	/// </summary>
	public abstract class GameTest
	{
		protected GameTest()
		{
			Start(Campaign(-1, 1));
		}

		protected static void Start(string campaign, int width = 1080, int height = 1920)
		{
			var path = Path.Combine(Path.GetTempPath(), "game-tests-campaign.json");
			File.Delete(path);
			if (campaign != null) {
				File.WriteAllText(path, campaign);
			}
			Environment.SetEnvironmentVariable("CAMPAIGN_URL", new Uri(path).AbsoluteUri);
			Engine.Reset(width, height);
			Scenes.Start();
		}

		protected static string Day(int days, string format = "yyyy/M/d") =>
			DateTime.Today.AddDays(days).ToString(format, CultureInfo.InvariantCulture);

		protected static string Campaign(int startDays, int endDays, string start = null) =>
			$"{{\"start\":\"{start ?? Day(startDays)}\",\"end\":\"{Day(endDays)}\",\"lot\":\"{Day(endDays + 7)}\",\"text\":\"%%start%%-%%end%% lot %%lot%%\"}}";

		protected static bool Printed(string text) => Engine.Lines.Any(l => l.Contains(text));

		protected static int Count(string line) => Engine.Lines.Count(l => l == line);

		protected static GameObject Find(string name) => GameObject.Find(name);

		protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

		protected static void Tap(params string[] names)
		{
			foreach (var name in names) {
				Assert.True(Engine.Tap(name), name);
			}
		}

		/// <summary>
		/// From Home or ModeSelect to the stage's Game, through the tutorial the first time.
		/// </summary>
		protected static void Play(string mode, int stage)
		{
			if (Engine.Scene == "Home") {
				Tap("Start");
			}
			Tap(mode, stage.ToString());
			if (Engine.Scene == "Tutorial") {
				Tap("Close");
			}
			Assert.Equal("Game", Engine.Scene);
			Engine.Frame();
		}

		/// <summary>
		/// Climbs that many blocks of the stage, one a frame, turning where a run ends.
		/// </summary>
		protected static void Climb(int blocks)
		{
			var stage = StageLoader.load(GameManager.Instance.mode, GameManager.Instance.stageNo);
			var turns = new HashSet<int>();
			int sum = 0;
			foreach (var run in stage.blocks) {
				turns.Add(sum += run);
			}
			var controller = UnityEngine.Object.FindObjectOfType<GameController>();
			for (int i = 0; i < blocks; i++) {
				Tap(turns.Contains(controller.stepCount) ? "Turn" : "Climb");
			}
		}

		/// <summary>
		/// Saves the mode's stage states with these stages opened and those cleared.
		/// </summary>
		protected static void Save(Mode mode, IEnumerable<int> opened, IEnumerable<int> cleared = null)
		{
			var stages = StageManager.Instance;
			stages.InitStage(mode);
			foreach (var stage in opened) {
				stages.OpenStage(stage);
			}
			foreach (var stage in cleared ?? new int[0]) {
				stages.SetCleared(stage);
			}
			stages.PutStates(mode);
		}

		/// <summary>
		/// The completion callback of the Hard purchase, as only a test calls it.
		/// </summary>
		protected static void UnlockHard() => Find("ModeSelectNativeCallback").SendMessage("OnCompleteUnlockHardMode");

		protected static Transform Cell(int stage) =>
			Find("StageLayout").transform.GetChild((stage - 1) / 5 % 5).GetChild((stage - 1) % 5);
	}
}
