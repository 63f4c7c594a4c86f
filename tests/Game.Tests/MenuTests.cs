/*
 * Checks mode selection, the stage grid with its pager, and the per-mode stage store. As the
 * assertions show, Save(mode, opened, cleared) writes stage states before navigation. Tests then
 * read lock overlays, cell sprites, colours and the scene name. Hard unlocks through the
 * UnlockHard purchase helper, and VeryHard through cleared Hard stages.
 */
using System.Linq;
using NekoKaidan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class MenuTests : GameTest
	{
		/// <summary>
		/// The first child of the mode's button, indexed by the enum value, is its lock overlay,
		/// and its enabled flag shows whether the mode is locked.
		/// </summary>
		static Image LockOf(Mode mode) =>
			Get<ModeSelectController>("ModeSelectController").buttons[(int)mode].transform.GetChild(0).GetComponent<Image>();

		[Fact]
		public void NormalLoadsItsSavedStatesAndOpensStageSelect()
		{
			Save(Mode.Normal, new[] { 5 });
			// Hard is loaded first, so the Normal tap must reload Normal's saved states for stage
			// 5 to read Opened.
			StageManager.Instance.InitStage(Mode.Hard);
			Tap("Start", "Normal");
			Assert.Equal("StageSelect", Engine.Scene);
			Assert.Equal(StageState.Opened, StageManager.Instance.GetStageState(5));
		}

		[Fact]
		public void HardStaysLockedUntilThePurchaseCompletes()
		{
			Tap("Start", "Hard");
			Assert.True(Printed("[android] NativePlugin.showUnlockHardModeDialog("));
			Assert.True(Engine.Native("cancel"));
			Assert.Equal("ModeSelect", Engine.Scene);
			Assert.True(GameManager.Instance.IsLockedMode(Mode.Hard));
			Assert.True(LockOf(Mode.Hard).enabled);

			UnlockHard();
			Assert.True(Printed("[android] AlertPlugin.showAlert(ロック解除, [ちょいムズ]モードを解放しました！, OK)"));
			Assert.False(GameManager.Instance.IsLockedMode(Mode.Hard));
			Assert.False(LockOf(Mode.Hard).enabled);
			Tap("Hard");
			Assert.Equal("StageSelect", Engine.Scene);
			Assert.Equal(Mode.Hard, GameManager.Instance.mode);
		}

		[Fact]
		public void VeryHardOpensItselfAfterTwentyHardClears()
		{
			Tap("Start", "VeryHard");
			Assert.True(Printed("[android] AlertPlugin.showAlert(ロック解除条件, "));
			Assert.Equal("ModeSelect", Engine.Scene);

			// Nineteen cleared Hard stages keep VeryHard locked. The lock is checked again only
			// when mode select is re-entered, after a frame.
			Save(Mode.Hard, new int[0], Enumerable.Range(1, 19));
			Tap("Back", "Start");
			Engine.Frame();
			Assert.True(GameManager.Instance.IsLockedMode(Mode.VeryHard));
			Assert.True(LockOf(Mode.VeryHard).enabled);

			// With stage 20 saved as cleared, the overlay goes and VeryHard opens stage select.
			Save(Mode.Hard, new int[0], new[] { 20 });
			Tap("Back", "Start");
			Engine.Frame();
			Assert.False(LockOf(Mode.VeryHard).enabled);
			Tap("VeryHard");
			Assert.Equal("StageSelect", Engine.Scene);
		}

		[Fact]
		public void BackAndTheBackKeyReturnHomeFromModeSelect()
		{
			Tap("Start", "Back");
			Assert.Equal("Home", Engine.Scene);
			Tap("Start");
			Engine.Key(KeyCode.Escape);
			Assert.Equal("Home", Engine.Scene);
		}

		[Fact]
		public void GridShowsStateKindAndLockOfEachStage()
		{
			Save(Mode.Normal, new int[0], new[] { 1 });
			Tap("Start", "Normal");
			Engine.Frame();
			// A cell holds its number at child 0, a kind icon at child 1 and a lock overlay at
			// child 2; a cleared cell has orange text, while an opened one has black.
			var cleared = Cell(1);
			Assert.Equal("1", cleared.GetChild(0).GetComponent<Text>().text);
			Assert.Equal(new Color(1, 0.5f, 0), cleared.GetChild(0).GetComponent<Text>().color);
			Assert.Equal("cell_cleared", cleared.GetComponent<Image>().sprite.name);
			Assert.Equal("icon_normal_cleared", cleared.GetChild(1).GetComponent<Image>().sprite.name);
			Assert.False(cleared.GetChild(2).gameObject.activeSelf);
			Assert.Equal("icon_campaign_opened", Cell(2).GetChild(1).GetComponent<Image>().sprite.name);
			Assert.Equal("cell_opened", Cell(3).GetComponent<Image>().sprite.name);
			Assert.Equal(new Color(0, 0, 0), Cell(3).GetChild(0).GetComponent<Text>().color);
			// Only stages 1 to 3 start opened (see the Hard check below), so 4 and 5 are locked
			// and a tap on 4 is refused.
			var locked = Cell(5);
			Assert.Equal("icon_movie_locked", locked.GetChild(1).GetComponent<Image>().sprite.name);
			Assert.True(locked.GetChild(2).gameObject.activeSelf);
			Assert.False(locked.GetComponent<Button>().interactable);
			Assert.False(Engine.Tap("4"));
			Assert.Equal("StageSelect", Engine.Scene);
		}

		[Fact]
		public void PagerPagesThroughTheHundredStages()
		{
			Tap("Start", "Normal");
			Engine.Frame();
			Assert.False(Get<Button>("Left").interactable);
			// A page holds 25 stages, so page 2 starts at 26 and the last page, the fourth, starts
			// at 76, where Right is disabled; the dots mark the current page.
			Tap("Right");
			Assert.Equal("26", Cell(1).GetChild(0).GetComponent<Text>().text);
			Assert.Equal("dot_on", Get<Image>("Dot2").sprite.name);
			Assert.Equal("dot_off", Get<Image>("Dot1").sprite.name);
			Tap("Right", "Right");
			Assert.Equal("76", Cell(1).GetChild(0).GetComponent<Text>().text);
			Assert.False(Get<Button>("Right").interactable);
			Tap("Left");
			Assert.Equal("51", Cell(1).GetChild(0).GetComponent<Text>().text);
			Assert.True(Get<Button>("Right").interactable);
			Tap("Left", "Left", "1");
			Assert.Equal(1, Count("[sound] se_select_gamestart"));
		}

		[Fact]
		public void PagerStaysWithinItsFirstAndLastPage()
		{
			Tap("Start", "Normal");
			Engine.Frame();
			var pager = Get<PagerController>("PagerController");
			// Paging past either end stays on the first or last page, so five PageRight calls from
			// page 1 stop on page 4.
			pager.PageLeft();
			Assert.Equal("1", Cell(1).GetChild(0).GetComponent<Text>().text);
			Assert.False(Get<Button>("Left").interactable);
			for (int i = 0; i < 5; i++) {
				pager.PageRight();
			}
			Assert.Equal("76", Cell(1).GetChild(0).GetComponent<Text>().text);
			Assert.Equal("dot_on", Get<Image>("Dot4").sprite.name);
		}

		[Fact]
		public void AnOpenStagePlaysThroughTheTutorialOnlyTheFirstTime()
		{
			Tap("Start", "Normal", "1");
			Assert.True(Printed("[sound] se_select_gamestart"));
			Assert.Equal("Tutorial", Engine.Scene);
			// The first start passes through the tutorial, whose close button reads game_start and
			// marks the tutorial as shown; stage 2 later goes straight into the game.
			Assert.Equal("game_start", Get<Image>("Close").sprite.name);
			Tap("Close");
			Assert.Equal("Game", Engine.Scene);
			Assert.True(PlayerPrefsManager.Instance.IsShownTutorial());
			Tap("Pause", "Home", "Start", "Normal", "2");
			Assert.Equal("Game", Engine.Scene);
			Assert.Equal(2, GameManager.Instance.stageNo);
		}

		[Fact]
		public void BackAndTheBackKeyReturnToModeSelect()
		{
			Tap("Start", "Normal", "Back");
			Assert.Equal("ModeSelect", Engine.Scene);
			Tap("Normal");
			Engine.Key(KeyCode.Escape);
			Assert.Equal("ModeSelect", Engine.Scene);
		}

		[Fact]
		public void StageStatesAreKeptPerModeAndCountedOnlyOnceSaved()
		{
			var stages = StageManager.Instance;
			stages.InitStage(Mode.Hard);
			// A fresh mode has stages 1 to 3 opened and 4 locked.
			Assert.Equal(StageState.Opened, stages.GetStageState(3));
			Assert.Equal(StageState.Locked, stages.GetStageState(4));
			// SetCleared and OpenStage change only the loaded states, while GetClearedNum counts
			// saved ones, so it stays 0 until PutStates; OpenStage(101) lies past the last stage
			// and must not throw.
			stages.SetCleared(1);
			stages.OpenStage(101);
			Assert.Equal(0, stages.GetClearedNum(Mode.Hard));
			stages.PutStates(Mode.Hard);
			Assert.Equal(1, stages.GetClearedNum(Mode.Hard));
			// Saves are kept per mode, so Normal stays at 0 and reloading each mode brings back
			// its own states.
			Assert.Equal(0, stages.GetClearedNum(Mode.Normal));
			stages.InitStage(Mode.Normal);
			Assert.Equal(StageState.Opened, stages.GetStageState(1));
			stages.InitStage(Mode.Hard);
			Assert.Equal(StageState.Cleared, stages.GetStageState(1));
		}
	}
}
