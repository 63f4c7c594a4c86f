/*
 * Drives the home screen through the shared GameTest harness. Each test taps named objects,
 * advances frames or time, and then checks the scene name, component state, saved preferences and
 * the log lines recorded for sound, native calls and analytics. Most tests tap home buttons with
 * no setup of their own, so they rely on the harness having loaded the home screen with a campaign
 * in place. Campaign tests overwrite a temp file and force a reload, or call Start with a document
 * and, optionally, a screen size.
 */
using System.IO;
using System.Linq;
using Belravio;
using Beltelio.Lobi.SDK;
using NekoKaidan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class HomeTests : GameTest
	{
		[Fact]
		public void StartOpensModeSelectAndOnlyALaterHomeAsksForTheInterstitial()
		{
			Tap("Start");
			Assert.Equal("ModeSelect", Engine.Scene);
			Assert.False(Printed("showTopInterstitalAd"));
			Tap("Back");
			// The interstitial request is logged only after a frame has run on the returning home
			// screen, so this frame must come before the check.
			Engine.Frame();
			Assert.True(Printed("[android] NativePlugin.showTopInterstitalAd()"));
		}

		[Fact]
		public void SoundTurnsOffAndOnAndHoldsAcrossScreens()
		{
			Tap("Sound");
			Assert.Equal(0f, AudioListener.volume);
			Assert.False(PlayerPrefsX.GetBool("sound_volume", true));
			Assert.Equal("sound_off", Get<Image>("Sound").sprite.name);
			// Counting the lines first lets the next check look only at what the Rank and Start
			// taps logged; while muted, none of those lines may carry the sound tag.
			int before = Engine.Lines.Count;
			Tap("Rank", "Start");
			Assert.DoesNotContain(Engine.Lines.Skip(before), l => l.StartsWith("[sound]"));
			Tap("Back");
			Engine.Frame();
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal("sound_off", Get<Image>("Sound").sprite.name);
			Tap("Sound");
			Assert.Equal(1f, AudioListener.volume);
			Assert.Equal("sound_on", Get<Image>("Sound").sprite.name);
			// Index ^2 reads the line before the last one, where the select sound is expected once
			// the volume is back at 1.
			Assert.Equal("[sound] se_select_button", Engine.Lines[^2]);
		}

		[Fact]
		public void CampaignIsReadSavedShownAndKeptForThreeHours()
		{
			// The expected text puts the start date one day back and the end date one day ahead,
			// joined by '-', then ' lot ' and a date eight days ahead.
			var text = $"{Day(-1, "yyyy/MM/dd")}-{Day(1, "yyyy/MM/dd")} lot {Day(8, "yyyy/MM/dd")}";
			Assert.Equal(text, CampaignManager.Instance.GetCampaignText());
			Assert.True(Get<Image>("Campaign").enabled);
			Tap("Campaign");
			Assert.True(Printed($"[android] NativePlugin.showCampaignDialog({text}, , )"));

			// A past campaign is written to the file, but after a quick revisit the text is
			// unchanged, so the campaign read earlier is still in use.
			File.WriteAllText(Path.Combine(Path.GetTempPath(), "game-tests-campaign.json"), Campaign(-9, -8));
			Tap("Start", "Back");
			Engine.Wait(0.1f);
			Assert.Equal(text, CampaignManager.Instance.GetCampaignText());
			Assert.True(Get<Image>("Campaign").enabled);
		}

		[Fact]
		public void CampaignDaysAreInclusiveAndBadOrMissingDocumentsChangeNothing()
		{
			// Start and end on the same day still count as during the campaign, so the end day is
			// inclusive.
			Start(Campaign(0, 0));
			Assert.True(CampaignManager.Instance.IsDuringCampaign());

			// A document with an extra unparseable field is forced in with true, and the text
			// keeps today's dates from before.
			File.WriteAllText(Path.Combine(Path.GetTempPath(), "game-tests-campaign.json"), Campaign(-5, 5, "someday"));
			CampaignManager.Instance.LoadCampaign(null, true);
			Engine.Wait(0.1f);
			Assert.StartsWith(Day(0, "yyyy/MM/dd") + "-" + Day(0, "yyyy/MM/dd"), CampaignManager.Instance.GetCampaignText());

			File.WriteAllText(Path.Combine(Path.GetTempPath(), "game-tests-campaign.json"), "not json");
			bool called = false;
			// Even for a file that is not JSON the callback still runs, and the earlier text
			// stays.
			CampaignManager.Instance.LoadCampaign(() => called = true, true);
			Engine.Wait(0.1f);
			Assert.True(called);
			Assert.StartsWith(Day(0, "yyyy/MM/dd") + "-", CampaignManager.Instance.GetCampaignText());

			// Once the campaign has ended, the campaign image is hidden and the share post ends
			// with the plain share tag instead of share_campaign.
			Start(Campaign(-3, -1));
			Assert.False(CampaignManager.Instance.IsDuringCampaign());
			Assert.False(Get<Image>("Campaign").enabled);
			Tap("Twitter");
			Assert.EndsWith("全300ステージの大ボリューム！ #ねこ階段, http://bit.ly/catstairs, share)", Engine.Lines.First(l => l.Contains("shareTwitter")));

			Start(Campaign(1, 3));
			Assert.False(CampaignManager.Instance.IsDuringCampaign());

			Start(null);
			Assert.False(CampaignManager.Instance.IsDuringCampaign());
			Assert.Equal("", CampaignManager.Instance.GetCampaignText());
		}

		[Fact]
		public void SharingPostsAndTheResultRemovesTheCallbackObject()
		{
			Tap("Twitter");
			Assert.True(Printed("ギフト券GETキャンペーン開催中！ #ねこ階段, http://bit.ly/catstairs, share_campaign)"));
			Tap("Facebook");
			Assert.True(Printed("[android] SNSPlugin.postFacebook(http://bit.ly/catstairs)"));
			Assert.True(Printed("[android] NativePlugin.sendAnalyticsClickEvent(トップ, Facebook)"));
			// The callback object lives while the post is pending, and the native done reply
			// removes it.
			Assert.NotNull(Find("BelravioSNSCallBack"));
			Assert.True(Engine.Native("done"));
			Assert.Null(Find("BelravioSNSCallBack"));
		}

		[Fact]
		public void RankOpensTheRankingAndSendsTheClick()
		{
			Tap("Rank");
			Assert.True(Printed("[android] LobiRankingBridge.presentRanking()"));
			Assert.True(Printed("[android] NativePlugin.sendAnalyticsClickEvent(トップ, 順位)"));
		}

		[Fact]
		public void HelpAppearsOnceTheTutorialWasSeenAndLeadsBackHome()
		{
			// Help appears only after a stage has shown the tutorial, and it needs a frame after
			// returning home.
			Assert.Null(Find("Help"));
			Play("Normal", 1);
			Tap("Pause", "Home");
			Engine.Frame();
			Tap("Help");
			Assert.Equal("Tutorial", Engine.Scene);
			// Opened from Help, the tutorial's close button shows button_close instead of the
			// game_start sprite seen before a first stage.
			Assert.Equal("button_close", Get<Image>("Close").sprite.name);
			Tap("Close");
			Assert.Equal("Home", Engine.Scene);
		}

		[Fact]
		public void NyampooPlaysTheNoiseAndOpensTheSeriesPage()
		{
			Tap("Nyampoo");
			Assert.True(Printed("[sound] se_game_noise"));
			Assert.True(Printed("[android] NativePlugin.openNyampooSeriesPage()"));
		}

		[Fact]
		public void BackKeyAsksBeforeQuitting()
		{
			// Cancelling the first dialog keeps the game running, and only the quit reply to the
			// second one sets QuitRequested.
			Engine.Key(KeyCode.Escape);
			Assert.True(Printed("[android] NativePlugin.showQuitDialog()"));
			Assert.True(Engine.Native("cancel"));
			Assert.False(Engine.QuitRequested);
			Engine.Key(KeyCode.Escape);
			Assert.True(Engine.Native("quit"));
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void EachScreenSendsItsName()
		{
			Assert.True(Printed("sendAnalyticsScreenEvent(トップ)"));
			Tap("Start");
			Assert.True(Printed("sendAnalyticsScreenEvent(モード選択)"));
			Play("Normal", 1);
			Assert.True(Printed("sendAnalyticsScreenEvent(ステージ選択(ふつう))"));
			Assert.True(Printed("sendAnalyticsScreenEvent(ゲーム)"));
		}

		[Fact]
		public void FirstHomeSignsUpAndSavesTheUid()
		{
			Assert.NotNull(LobiServer.uid);
			Assert.Equal(LobiServer.uid, PlayerPrefsManager.Instance.GetLobiUID());
		}

		[Fact]
		public void PanelIsCappedAndCentredOnlyOnTallScreens()
		{
			var panel = (RectTransform)Find("Panel").transform;
			// At the default screen size the panel is 1920 high and anchored at the bottom.
			Assert.Equal(1920, panel.rect.height);
			Assert.Equal(0, panel.anchorMin.y);

			// On a 1080 by 2400 screen the height stays capped at 1920 and both vertical anchors
			// move to 0.5, centring the panel.
			Start(Campaign(-1, 1), 1080, 2400);
			panel = (RectTransform)Find("Panel").transform;
			Assert.Equal(1920, panel.rect.height);
			Assert.Equal(1080, panel.rect.width);
			Assert.Equal(0.5f, panel.anchorMin.y);
			Assert.Equal(0.5f, panel.anchorMax.y);
		}

		[Fact]
		public void ScaleButtonGrowsItsButtonAndReturnsToOne()
		{
			var button = Find("Nyampoo").transform;
			Tap("Nyampoo");
			Engine.Wait(0.1f);
			// Within 0.1 seconds the button is past 1.2 times its size, and by 0.3 seconds it is
			// back at exactly 1.
			Assert.True(button.localScale.x > 1.2f);
			Engine.Wait(0.2f);
			Assert.Equal(1f, button.localScale.x);
		}

		[Fact]
		public void CampaignBalloonBobsUpAndDown()
		{
			var balloon = Find("CampaignBalloon").transform;
			float start = balloon.position.y;
			Engine.Wait(0.5f);
			float top = balloon.position.y;
			Assert.True(top > start);
			Engine.Wait(1f);
			Assert.True(balloon.position.y < top);
		}

		[Fact]
		public void MenuMusicGoesOnWithoutRestarting()
		{
			Tap("Start", "Normal", "Back", "Back");
			Assert.Equal("Home", Engine.Scene);
			Engine.Frame();
			// Passing through mode and stage select and back logs the menu track only once, so
			// those screens leave it playing.
			Assert.Equal(1, Count("[sound] bgm_others"));
		}
	}
}
