/*
 * Calls game services directly instead of going through screens. Covered are the sound manager,
 * block layout and spawning, background stacking, and obstacle removal. It also checks first-clear
 * rules, the clear view's kind and tag, and how the campaign dialog finds the uid.
 */
using System.Linq;
using Beltelio.Lobi.SDK;
using NekoKaidan;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RuleTests : GameTest
	{
		[Fact]
		public void SoundManagerIgnoresUnknownNamesAndDoesNotRestartTheTrackPlaying()
		{
			var sound = SoundManager.Instance;
			// Unknown names log nothing, and neither does the menu track already playing on home;
			// after a stop, the same track logs again.
			int before = Engine.Lines.Count;
			sound.PlayBGM("bgm_missing");
			sound.PlaySE("se_missing");
			sound.PlayBGM("bgm_others");
			Assert.Equal(before, Engine.Lines.Count);
			sound.PlayBGM("bgm_game_1");
			sound.StopBGM();
			sound.PlayBGM("bgm_others");
			Assert.Equal(new[] { "[sound] bgm_game_1", "[sound] bgm_others" }, Engine.Lines.Skip(before));
		}

		[Fact]
		public void BlockCreatorTurnsAtRunEndsOrdersHazardsAndKeepsTwentyAhead()
		{
			Play("Normal", 1);
			var creator = Get<BlockCreator>("BlockCreator");
			foreach (Transform child in creator.transform) {
				Object.Destroy(child.gameObject);
			}
			// Destroy takes effect at the end of the frame, so a frame runs before Setup lays out
			// new blocks.
			Engine.Frame();
			creator.Setup(new Stage { blocks = new[] { 2, 3 }, fire = new[] { 1 }, blind = new[] { 1, 2 }, front = new[] { 2, 4 } });
			// With runs of 2 and 3 there are five blocks; block 2 sits at (-1, 1.5) because the
			// direction flips after the second block.
			Assert.Equal(new[] { BlockType.Normal, BlockType.Fire, BlockType.Blind, BlockType.Normal, BlockType.Front },
				Enumerable.Range(0, 5).Select(i => creator.GetBlock(i).type));
			Assert.IsType<BlockFire>(creator.GetBlock(1));
			Assert.Equal(5, creator.transform.childCount);
			Assert.Equal(new Vector3(-1, 1.5f).ToString(), creator.GetBlock(2).transform.position.ToString());

			creator.Setup(new Stage { blocks = new[] { 10, 10, 10, 10 } });
			// Of forty blocks the counter starts at 20. OnCreateBlock(0) adds nothing and
			// OnCreateBlock(1) adds ten; after two calls with 30 the counter is at 40, the total.
			Assert.Equal(20, creator.spawnCounter);
			creator.OnCreateBlock(0);
			Assert.Equal(20, creator.spawnCounter);
			creator.OnCreateBlock(1);
			Assert.Equal(30, creator.spawnCounter);
			creator.OnCreateBlock(30);
			creator.OnCreateBlock(30);
			Assert.Equal(40, creator.spawnCounter);
			Assert.NotNull(Find("landmark(Clone)"));
		}

		[Fact]
		public void BackgroundStacksItsPlacesUpToSkyAndSpace()
		{
			Play("Normal", 1);
			var background = Get<BackgroundController>("Background");
			for (int step = 0; step <= 400; step++) {
				background.CreateBackground(step);
			}
			var places = background.transform.Cast<Transform>()
				.Select(t => t.GetComponent<SpriteRenderer>().sprite.name.Substring(3, 1)).ToArray();
			Assert.Equal("123456667777777", string.Concat(places));
			Assert.Equal(new[] { 1, 2, 5, 6, 7 }, new[] { 10, 70, 130, 200, 300 }.Select(background.GetAreaNo));
		}

		[Fact]
		public void BlockFallingUnderTheCatTakesItDownAndClimbsStop()
		{
			Play("Normal", 1);
			Tap("Climb");
			// The block under the cat still holds at 2.9 seconds and has fallen by 5.2, after
			// which a climb no longer moves the counter.
			Engine.Wait(2.9f);
			Assert.False(Printed("[sound] se_game_surprise"));
			Engine.Wait(2.3f);
			Assert.True(Printed("[sound] se_game_surprise"));
			Assert.True(Printed("[sound] se_game_falling"));
			Tap("Climb");
			Assert.Equal("019", Get<UnityEngine.UI.Text>("Steps").text);
		}

		[Fact]
		public void ObstacleOutOfViewIsRemoved()
		{
			Play("Normal", 1);
			var at = new GameObject("Far").transform;
			at.position = new Vector3(-30, 0);
			Get<ObstacleController>("ObstacleController").CreateObstacle(at, 7);
			var obstacle = Find("obstacle(Clone)");
			Assert.Equal("obstacle_7", obstacle.GetComponent<SpriteRenderer>().sprite.name);
			Engine.Frame();
			Engine.Frame();
			// An obstacle made at x -30, its sprite chosen by the number passed in, is removed
			// within two frames.
			Assert.True(obstacle == null);
		}

		[Fact]
		public void OnlyAFirstClearCountsAndOpensTheNextStagesUpToTheLast()
		{
			StageManager.Instance.InitStage(Mode.Normal);
			GameManager.Instance.SelectStage(1);
			GameManager.Instance.ClearStage();
			// A second clear of the same stage adds nothing, and clearing 99 opens the last stage,
			// 100.
			GameManager.Instance.ClearStage();
			Assert.Equal(1, PlayerPrefsManager.Instance.GetClearedStageNum());
			Assert.Equal(1, LobiServer.rankings["clear_stage"][LobiServer.uid]);
			GameManager.Instance.SelectStage(99);
			GameManager.Instance.ClearStage();
			Assert.Equal(StageState.Opened, StageManager.Instance.GetStageState(100));
			Assert.Equal(2, LobiServer.rankings["clear_stage"][LobiServer.uid]);
			Assert.Equal(2, StageManager.Instance.GetClearedNum(Mode.Normal));
		}

		[Fact]
		public void ClearViewNamesMovieStagesAndCampaignStagesOnlyDuringTheCampaign()
		{
			GameManager.Instance.SelectStage(5);
			NativePlugin.ShowGameClear();
			GameManager.Instance.SelectStage(2);
			NativePlugin.ShowGameClear();
			// During the campaign, stage 5 reports Movie and stage 2 Campaign; after it ends,
			// stage 2 reports Normal with the plain share tag.
			Assert.True(Printed("showGameClearView(5, Movie, 0, share_campaign)"));
			Assert.True(Printed("showGameClearView(2, Campaign, 0, share_campaign)"));
			Start(Campaign(-3, -1));
			GameManager.Instance.SelectStage(2);
			NativePlugin.ShowGameClear();
			Assert.True(Printed("showGameClearView(2, Normal, 0, share)"));
		}

		[Fact]
		public void CampaignDialogFindsTheUidThroughTheRankingOrShowsTheError()
		{
			const string error = "showCampaignDialog(, , キャンペーン情報の取得中にエラーが発生しました。)";
			var callback = new GameObject("GameNativeCallback").AddComponent<GameNativeCallback>();
			var uid = LobiServer.uid;
			PlayerPrefsManager.Instance.SetLobiUID("");
			// With the saved uid emptied, the request shows the error once, after a frame.
			callback.RequestGameClearCampaignData();
			Engine.Frame();
			Assert.Equal(1, Engine.Lines.Count(l => l.EndsWith(error)));

			// Once a ranking is sent, the uid is found through it and saved back.
			RankingManager.Instance.Send(3);
			callback.RequestGameClearCampaignData();
			Engine.Frame();
			Assert.Equal(uid, PlayerPrefsManager.Instance.GetLobiUID());
			Assert.True(Printed($"[{uid.Substring(0, 5)}_Android]"));

			PlayerPrefsManager.Instance.SetLobiUID("");
			LobiServer.uid = null;
			// With the server uid cleared as well, the error appears without waiting for a frame.
			callback.RequestGameClearCampaignData();
			Assert.Equal(2, Engine.Lines.Count(l => l.EndsWith(error)));
		}
	}
}
