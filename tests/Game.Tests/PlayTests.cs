/*
 * Plays stages through the harness and checks what the player sees and what gets logged. Covered
 * are the block layout and HUD, the cat's climbs and the following camera, falls into the game
 * over menu, and the fire, blind and front hazards. Clearing, pausing and the clear view's native
 * replies are covered too. Positions are compared as strings, so differences below the printed
 * precision do not fail a test.
 */
using System.Linq;
using Beltelio.Lobi.SDK;
using NekoKaidan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class PlayTests : GameTest
	{
		static Transform Player => Find("Player").transform;

		static BlockCreator Creator => Get<BlockCreator>("BlockCreator");

		static float Alpha(GameObject o) => o.GetComponent<SpriteRenderer>().color.a;

		[Fact]
		public void StageBuildsItsRunsToAGoalAndTheHud()
		{
			Play("Normal", 1);
			// Stage 1 has 20 blocks, and the step counter is padded to three digits.
			Assert.Equal("020", Get<Text>("Steps").text);
			Assert.Equal("1", Get<Text>("Stage").text);
			Assert.Contains(Engine.Lines, l => l.StartsWith("[sound] bgm_game_"));
			Assert.Equal(20, Creator.totalBlock);
			// Each block sits one unit sideways and half a unit up from the last, starting
			// leftward from the origin and flipping direction after each run. For example, the
			// first run ends at (-4, 2) and the next block is at (-3, 2.5).
			int direction = -1, index = 0;
			var position = Vector3.zero;
			foreach (var run in new[] { 4, 2, 3, 2, 2, 2, 3, 2 }) {
				for (int i = 0; i < run; i++, index++) {
					position += new Vector3(direction, 0.5f);
					Assert.Equal(position.ToString(), Creator.GetBlock(index).transform.position.ToString());
				}
				direction = -direction;
			}
			Assert.Equal(BlockType.Goal, Creator.GetBlock(19).type);
			Assert.Equal(BlockType.Normal, Creator.GetBlock(18).type);
			Assert.Equal(position.ToString(), Find("landmark(Clone)").transform.position.ToString());
		}

		[Fact]
		public void ClimbAndTurnMoveTheCatAndTheViewFollows()
		{
			Play("Normal", 2);
			Assert.Equal(2, Find("Background").transform.childCount);
			Tap("Climb");
			// One climb puts the cat at (-1, 1.05) and adds a background piece; the counter reads
			// 022, which fits the 23 climbs stage 2 takes below.
			Assert.Equal(new Vector3(-1, 1.05f).ToString(), Player.position.ToString());
			Assert.Equal("022", Get<Text>("Steps").text);
			Assert.Equal(3, Find("Background").transform.childCount);
			Climb(19);
			Assert.Equal(1, Count("[sound] se_game_noise"));
			Assert.NotNull(Find("FastEffect"));
			Engine.Wait(0.5f);
			// The camera and background have moved up, and five seconds later the first block is
			// no longer kinematic.
			Assert.True(Find("Main Camera").transform.position.y > 10);
			Assert.True(Find("Background").transform.position.y > 3.5f);
			var first = Creator.GetBlock(0).GetComponent<Rigidbody2D>();
			Engine.Wait(5);
			Assert.False(first.isKinematic);
		}

		[Fact]
		public void ClimbIntoTheAirFallsToTheGameOverMenu()
		{
			Play("Normal", 1);
			// The first run has four blocks, so a fifth climb with no turn steps into the air; the
			// game over menu comes about three seconds later.
			Tap("Climb", "Climb", "Climb", "Climb", "Climb");
			Assert.True(Printed("[sound] se_game_surprise"));
			Assert.NotNull(Find("fall_effect(Clone)"));
			Assert.Null(Find("GameOverMenu"));
			Engine.Wait(3);
			Assert.NotNull(Find("GameOverMenu"));
			Assert.True(Printed("[sound] se_result_fail"));
			Assert.True(Printed("[android] NativePlugin.showResultAd()"));
			Assert.True(Printed("sendAnalyticsScreenEvent(ゲームオーバー)"));
			Assert.Null(Find("Player"));
			Assert.Null(Find("StartBlock"));
		}

		[Fact]
		public void FireEnemyFadesInAndTakesTheCatDown()
		{
			Tap("Start");
			UnlockHard();
			Play("Hard", 1);
			var enemy = Find("Enemy");
			// The enemy starts partly transparent and is fully shown by 0.5 seconds, when climbing
			// onto its block knocks the cat down.
			Assert.True(Alpha(enemy) < 1);
			Engine.Wait(0.5f);
			Assert.Equal(1f, Alpha(enemy));
			Climb(5);
			Engine.Frame();
			Assert.True(Printed("[sound] se_game_surprise"));
		}

		[Fact]
		public void FireIsSafeWhileTheEnemyIsHidden()
		{
			Tap("Start");
			UnlockHard();
			Play("Hard", 1);
			// By 6.5 seconds the enemy has faded to 0, and the same climb is harmless.
			Engine.Wait(6.5f);
			Assert.Equal(0f, Alpha(Find("Enemy")));
			Climb(5);
			Engine.Wait(1);
			Assert.False(Printed("[sound] se_game_surprise"));
		}

		[Fact]
		public void BlindClosesAroundTheCameraAndOpensAfterItsDuration()
		{
			Save(Mode.Normal, new[] { 6 });
			Play("Normal", 6);
			Climb(5);
			Assert.True(Printed("[sound] se_game_blind"));
			var blind = Find("Blind").transform;
			Engine.Wait(1);
			// A second in, the blind has shrunk to scale 2 at the camera's height; four seconds
			// later it is gone, last read at scale 10.
			Assert.Equal(2f, blind.localScale.x, 2);
			Assert.Equal(Find("Main Camera").transform.position.y, blind.position.y, 2);
			Engine.Wait(4);
			Assert.Null(Find("Blind"));
			Assert.Equal(10f, blind.localScale.x, 2);
		}

		[Fact]
		public void FrontBlockSendsAnObstacleThatFadesInAndGoesPastItsEnd()
		{
			Save(Mode.Normal, new[] { 4 });
			Play("Normal", 4);
			Climb(4);
			var obstacle = Find("ObstacleController").transform.GetChild(0);
			Assert.StartsWith("obstacle_1", obstacle.GetComponent<SpriteRenderer>().sprite.name);
			float x = obstacle.position.x;
			Engine.Wait(0.5f);
			Assert.True(obstacle.position.x < x);
			Assert.Equal(1f, obstacle.GetComponent<SpriteRenderer>().material.color.a);
			// At x -6.1 the obstacle outlives 0.1 seconds but is gone by 0.5. The == null test
			// relies on Unity's overloaded equality, which also treats destroyed objects as null.
			obstacle.position = new Vector3(-6.1f, obstacle.position.y);
			Engine.Wait(0.1f);
			Assert.True(obstacle.gameObject != null);
			Engine.Wait(0.4f);
			Assert.True(obstacle.gameObject == null);
		}

		[Fact]
		public void GoalClearsTheStageOnce()
		{
			Play("Normal", 1);
			Climb(20);
			Assert.False(Printed("showGameClearView"));
			Engine.Wait(0.6f);
			var states = PlayerPrefsX.GetIntArray("stage_Normal", 0, 0);
			// Saved states are 2 for cleared, 1 for opened and 0 for locked, so clearing stage 1
			// has also opened stage 4.
			Assert.Equal(new[] { 2, 1, 1, 1, 0 }, states.Take(5));
			Assert.Equal(1, PlayerPrefsManager.Instance.GetClearedStageNum());
			Assert.Equal(1, LobiServer.rankings["clear_stage"][LobiServer.uid]);
			Assert.True(Printed("[sound] se_result_success"));
			Assert.True(Printed("[nend] banner hidden"));
			Assert.True(Printed("[android] NativePlugin.showGameClearView(1, Normal, 0, share_campaign)"));
		}

		[Fact]
		public void PauseStopsTimeAndItsMenuRestartsOrGoesHome()
		{
			Play("Normal", 1);
			Tap("Pause");
			// Escape resumes play; the second Escape pauses again so Restart can be tapped, and
			// the reloaded scene runs at scale 1 after a frame.
			Assert.Equal(0f, Time.timeScale);
			Assert.NotNull(Find("PauseMenu"));
			Engine.Key(KeyCode.Escape);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(Find("PauseMenu"));
			Engine.Key(KeyCode.Escape);
			Tap("Restart");
			Assert.Equal(2, Count("[scene] Game"));
			Engine.Frame();
			Assert.Equal(1f, Time.timeScale);
			Tap("Pause", "Home");
			Assert.Equal("Home", Engine.Scene);
		}

		[Fact]
		public void GameOverMenuSharesTheLossAndRestartsOrGoesHome()
		{
			Play("Normal", 1);
			Tap("Turn");
			Engine.Wait(3);
			Tap("Twitter", "Facebook");
			Assert.True(Printed("[android] NativePlugin.postTwitterGameLose(1, 0, share_campaign)"));
			Assert.True(Printed("[android] NativePlugin.postFacebookGameLose(1, 0)"));
			Tap("Restart");
			Engine.Frame();
			Assert.NotNull(Find("Player"));
			Tap("Turn");
			Engine.Wait(3);
			Tap("Home");
			Assert.Equal("Home", Engine.Scene);
		}

		[Fact]
		public void ClearViewLeadsOnHomeOrToTheCampaign()
		{
			Play("Normal", 1);
			Clear(20);
			// The campaign reply opens the dialog with a post carrying the first five characters
			// of the uid, and a failed movie reply still moves on to stage 2.
			Assert.True(Engine.Native("campaign"));
			var uid = LobiServer.uid.Substring(0, 5);
			Assert.True(Printed($"showCampaignDialog({Day(-1, "yyyy/MM/dd")}-"));
			Assert.True(Printed($"激ムズ！ねこ階段 ふつう1クリア！ギフト券もらえると嬉しいな [{uid}_Android]"));
			Assert.True(Engine.Native("movie"));
			Assert.True(Printed("[android] NativePlugin.showMovieAd()"));
			Assert.True(Engine.Native("failed"));
			Assert.Equal("2", Next());

			// Stage 2 takes 23 climbs and stage 3 takes 26.
			Clear(23);
			Assert.True(Engine.Native("next"));
			Assert.Equal("3", Next());
			Assert.True(Printed("[nend] banner shown"));

			Clear(26);
			Assert.True(Engine.Native("home"));
			Assert.Equal("Home", Engine.Scene);
		}

		static void Clear(int blocks)
		{
			Climb(blocks);
			Engine.Wait(0.6f);
		}

		/// <summary>
		/// The next stage's number, once its load has hidden the clear view.
		/// </summary>
		static string Next()
		{
			Engine.Frame();
			// A reply with no view waiting for it returns false, which confirms the view has
			// closed.
			Assert.False(Engine.Native("home"));
			return Get<Text>("Stage").text;
		}

		[Fact]
		public void AllocMemShowsItsBoxAndFps()
		{
			Play("Normal", 1);
			Engine.Wait(1.2f);
			var line = Engine.Show("AllocMem").Single();
			// After 1.2 seconds the overlay shows an empty box and 60.0 fps.
			Assert.Contains("box=\"\"", line);
			Assert.Contains("60.0 fps", line);
		}

		[Fact]
		public void ClimbAndTurnDrawNothingYetTakeTaps()
		{
			Play("Normal", 1);
			// The buttons draw no vertices yet still take taps, so one climb drops the counter to
			// 019.
			Assert.Contains("verts=0", Engine.Show("Canvas/Climb").Single());
			Assert.Contains("verts=0", Engine.Show("Canvas/Turn").Single());
			Tap("Climb");
			Assert.Equal("019", Get<Text>("Steps").text);
		}
	}
}
