// The game's five scenes as the editor would have saved them: each builder makes the objects,
// settings and button links that the scripts' fields, look-ups and callers need.
using System;
using System.IO;
using System.Linq;
using Belravio;
using NekoKaidan;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Registers the scenes, Home first, then opens Home and lets it settle for a moment.
	/// </summary>
	public static void Start()
	{
		Engine.AddScene(SceneNames.Top, Home);
		Engine.AddScene(SceneNames.Mode, ModeSelect);
		Engine.AddScene(SceneNames.Stage, StageSelect);
		Engine.AddScene(SceneNames.Tutorial, Tutorial);
		Engine.AddScene(SceneNames.Game, Game);
		Application.LoadLevel(SceneNames.Top);
		Engine.Wait(0.1f);
	}

	static void Home()
	{
		Add<GameManager>("GameManager");
		var sound = Add<SoundManager>("SoundManager");
		sound.BGM = Clips("bgm_others");
		sound.gameBGM = Clips("bgm_game_1", "bgm_game_2", "bgm_game_3");
		sound.SE = Clips("se_select_button", "se_select_gamestart", "se_game_climb", "se_game_surprise", "se_game_falling",
			"se_game_blind", "se_game_noise", "se_result_success", "se_result_fail");
		var stages = Add<StageManager>("StageManager");
		stages.movieStages = new[] { 5, 15, 25 };
		stages.campaignStages = new[] { 2, 10, 20 };
		Add<CampaignManager>("CampaignManager").AndroidJsonURL = Environment.GetEnvironmentVariable("CAMPAIGN_URL")
			?? new Uri(Path.Combine(AppContext.BaseDirectory, "campaign.json")).AbsoluteUri;
		Add<RankingManager>("RankingManager");
		if (GameObject.FindGameObjectWithTag("BannerAd") == null) {
			var banner = Add<NendAdBanner>("NendAdBanner");
			banner.gameObject.tag = "BannerAd";
			Object.DontDestroyOnLoad(banner);
		}

		var panel = UI("Panel", Canvas(), typeof(Panel));
		var rect = (RectTransform)panel.transform;
		rect.anchorMin = new Vector2(0, 0);
		rect.anchorMax = new Vector2(1, 1);
		rect.sizeDelta = new Vector2(0, 0);
		var gui = Add<HomeGUIController>("HomeGUIController");
		Btn("Start", panel, gui.OnClickStartButton);
		gui.soundButton = Btn("Sound", panel, gui.OnClickSoundButton);
		gui.soundButtonSprite = new[] { Spr("sound_off"), Spr("sound_on") };
		gui.campaignButton = Btn("Campaign", panel, gui.OnClickCampaignButton);
		gui.campaignButton.GetComponent<Image>().enabled = false;
		UI("CampaignBalloon", gui.campaignButton, typeof(Image), typeof(CampaignBalloon)).GetComponent<Image>().sprite = Spr("balloon");
		Btn("Twitter", panel, gui.OnClickTwitterButton);
		Btn("Facebook", panel, gui.OnClickFacebookButton);
		Btn("Rank", panel, gui.OnClickRankButton);
		gui.tutorialButton = Btn("Help", panel, gui.OnClickHelpButton);
		UI("ScaleButton", Btn("Nyampoo", panel, gui.OnClickNyampooButton), typeof(ScaleButton));
		Add<HomeInputController>("HomeInputController");
		Add<HomeNativeCallback>("HomeNativeCallback");
	}

	static void ModeSelect()
	{
		var canvas = Canvas();
		var controller = Add<ModeSelectController>("ModeSelectController");
		var gui = Add<ModeSelectGUIController>("ModeSelectGUIController");
		gui.modeSelectController = controller;
		controller.buttons = new[] {
			Btn("Normal", canvas, gui.OnClickNormalButton),
			Locked(Btn("Hard", canvas, gui.OnClickHardButton)),
			Locked(Btn("VeryHard", canvas, gui.OnClickVeryHardButton)) };
		Btn("Back", canvas, gui.OnClickBackButton);
		Add<ModeSelectInputController>("ModeSelectInputController").GUIController = gui;
		Add<ModeSelectNativeCallback>("ModeSelectNativeCallback").modeSelect = controller;
	}

	static GameObject Locked(GameObject button)
	{
		UI("Lock", button, typeof(Image)).GetComponent<Image>().sprite = Spr("lock");
		return button;
	}

	static void StageSelect()
	{
		var canvas = Canvas();
		var gui = Add<StageSelectGUIController>("StageSelectGUIController");
		var pager = gui.pager = Add<PagerController>("PagerController");
		pager.leftButtonObject = Btn("Left", canvas, gui.OnClickPageLeft);
		pager.rightButtonObject = Btn("Right", canvas, gui.OnClickPageRight);
		pager.dots = Enumerable.Range(1, 4).Select(i => UI("Dot" + i, canvas, typeof(Image))).ToArray();
		pager.dotSprites = new[] { Spr("dot_off"), Spr("dot_on") };
		var stages = Add<StageSelectController>("StageSelectController");
		stages.pageController = pager;
		stages.stageLayout = UI("StageLayout", canvas);
		for (int row = 1; row <= 5; row++) {
			var rowObject = UI("Row" + row, stages.stageLayout);
			for (int column = 1; column <= 5; column++) {
				var cell = Btn("Cell" + column, rowObject, null);
				UI("Text", cell, typeof(Text));
				UI("Icon", cell, typeof(Image));
				UI("Lock", cell, typeof(Image)).GetComponent<Image>().sprite = Spr("cell_lock");
			}
		}
		stages.buttonBG = States("cell");
		stages.iconNormal = States("icon_normal");
		stages.iconMovie = States("icon_movie");
		stages.iconCampaign = States("icon_campaign");
		stages.textColor = new[] { new Color(0.5f, 0.5f, 0.5f), new Color(0, 0, 0), new Color(1, 0.5f, 0) };
		Btn("Back", canvas, gui.OnClickBackButton);
		Add<StageSelectInputController>("StageSelectInputController").GUIController = gui;
	}

	static Sprite[] States(string name) => Enum.GetNames(typeof(StageState)).Select(s => Spr(name + "_" + s.ToLower())).ToArray();

	static void Tutorial()
	{
		var gui = Add<TutorialGUIController>("TutorialGUIController");
		gui.closeButton = Btn("Close", Canvas(), gui.OnClickCloseButton).GetComponent<Button>();
		gui.gameStartSprite = Spr("game_start");
	}

	/// <summary>
	/// At 100 pixels a unit: blocks 1 by 0.5 on layer 8, the cat on layer 9.
	/// </summary>
	static void Game()
	{
		var blockNormal = Prefab(Block("block_normal"));
		var blockFire = Block("block_fire", typeof(BlockFire));
		var enemy = Visible("Enemy", "enemy", 100, 100, blockFire);
		enemy.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		enemy.AddComponent<Enemy>().playerLayer = 1 << 9;
		var controller = Add<GameController>("GameController");
		var creator = controller.blockCreator = Add<BlockCreator>("BlockCreator");
		creator.blockNormal = blockNormal.GetComponent<Block>();
		creator.blockFire = Prefab(blockFire).GetComponent<BlockFire>();
		creator.blockBlind = Prefab(Block("block_blind")).GetComponent<Block>();
		creator.blockGoal = Prefab(Block("block_goal")).GetComponent<Block>();
		creator.landmark = Prefab(Visible("landmark", "landmark", 100, 200));
		creator.minFallTime = new[] { 3f, 2f, 1.5f };
		creator.maxFallTime = new[] { 5f, 3f, 2f };
		controller.startBlock = Block("StartBlock").GetComponent<Block>();
		controller.fallEffect = Prefab(Visible("fall_effect", "fall_effect", 100, 100));
		controller.fallEffectPositionY = 0.5f;

		var camera = Obj("Main Camera");
		camera.transform.position = new Vector3(0, 0.55f, -10);
		var view = camera.AddComponent<Camera>();
		var cameraController = camera.AddComponent<CameraController>();

		var background = controller.backgroundController = Add<BackgroundController>("Background");
		background.background = Prefab(Obj("background"));
		background.background.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Background/bg_1_0");
		background.block = blockNormal;
		background.stepMove = new Vector3(0, 0.2f);
		background.sky = 128;
		background.space = 256;

		var obstacles = controller.obstacleController = Add<ObstacleController>("ObstacleController");
		obstacles.obstacle = Prefab(Visible("obstacle", "obstacle", 100, 100)).AddComponent<Obstacle>();
		obstacles.obstacle.startPosition = new Vector3(4, 1);
		obstacles.obstacle.destroyXPos = -6;
		obstacles.block = blockNormal;
		obstacles.area1 = new[] { Spr("obstacle_1a"), Spr("obstacle_1b") };
		obstacles.area4 = new[] { Spr("obstacle_4") };
		obstacles.area5 = new[] { Spr("obstacle_5") };
		obstacles.area6 = new[] { Spr("obstacle_6") };
		obstacles.area7 = new[] { Spr("obstacle_7") };
		obstacles.cameraController = cameraController;

		var blind = controller.blindController = Add<BlindController>("BlindController");
		blind.duration = 3;
		var blindView = Visible("Blind", "blind", 1000, 1000, blind.gameObject).AddComponent<Blind>();
		blindView.targetCamera = view;
		blindView.minScale = 2;
		blindView.maxScale = 10;

		var cat = Visible("Player", "cat", 60, 60);
		cat.layer = 9;
		cat.transform.position = new Vector3(0, 0.55f);
		var body = cat.AddComponent<BoxCollider2D>();
		body.size = new Vector2(0.6f, 0.6f);
		body.isTrigger = true;
		cat.AddComponent<Rigidbody2D>().isKinematic = true;
		cat.AddComponent<Animator>();
		Point("LinecastStart", cat, -0.3f);
		Point("LinecastEnd", cat, -0.45f);
		var player = controller.player = cat.AddComponent<Player>();
		player.groundLayer = 1 << 8;
		player.block = creator.blockNormal;
		player.gameController = controller;
		player.backgroundController = background;
		player.cameraController = cameraController;
		var smoke = player.fastEffect = Obj("FastEffect", cat).AddComponent<FastEffect>();
		smoke.effects = new[] { Visible("SmokeLeft", "smoke_left", 100, 50, smoke.gameObject), Visible("SmokeRight", "smoke_right", 100, 50, smoke.gameObject) };
		smoke.fastClimbTime = 0.3f;
		smoke.transrateTime = 0.5f;

		var area = Add<BoxCollider2D>("DestroyArea");
		area.size = new Vector2(20, 2);
		area.offset = new Vector2(0, -7);
		area.isTrigger = true;
		var destroyArea = area.gameObject.AddComponent<DestroyArea>();
		destroyArea.targetCamera = view;
		destroyArea.gameController = controller;

		var canvas = Canvas();
		var gui = controller.guiController = Add<GameGUIController>("GameGUIController");
		gui.gameController = controller;
		gui.stepCountText = UI("Steps", canvas, typeof(Text)).GetComponent<Text>();
		gui.stageText = UI("Stage", canvas, typeof(Text)).GetComponent<Text>();
		gui.pauseMenu = Menu("PauseMenu", canvas, ("Resume", gui.OnClickResumeButton), ("Home", gui.OnClickHomeButton), ("Restart", gui.OnClickRestartButton));
		gui.gameOverMenu = Menu("GameOverMenu", canvas, ("Restart", gui.OnClickRestartButton), ("Home", gui.OnClickHomeButton),
			("Twitter", gui.OnClickTweetButtonLose), ("Facebook", gui.OnClickFacebookButtonLose));
		gui.gameClearMenu = Menu("ClearMenu", canvas);
		UI("Climb", canvas, typeof(GraphicCast), typeof(Button)).GetComponent<Button>().onClick.AddListener(gui.OnClickClimbButton);
		UI("Turn", canvas, typeof(GraphicCast), typeof(Button)).GetComponent<Button>().onClick.AddListener(gui.OnClickTurnButton);
		Btn("Pause", canvas, gui.OnClickPauseButton);
		Add<GameInputController>("GameInputController").GUIController = gui;
		Add<GameNativeCallback>("GameNativeCallback").guiController = gui;
		Add<AllocMem>("AllocMem").showFPS = true;
	}

	static GameObject Block(string name, Type script = null)
	{
		var block = Visible(name, name, 100, 50);
		block.layer = 8;
		block.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.5f);
		block.AddComponent<Rigidbody2D>().isKinematic = true;
		Point("LinecastStart", block, 0.3f);
		Point("LinecastEnd", block, 0.6f);
		((Block)block.AddComponent(script ?? typeof(Block))).playerLayer = 1 << 9;
		return block;
	}

	static GameObject Menu(string name, GameObject canvas, params (string name, UnityAction click)[] buttons)
	{
		var menu = UI(name, canvas);
		foreach (var button in buttons) {
			Btn(button.name, menu, button.click);
		}
		menu.SetActive(false);
		return menu;
	}

	static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		var o = new GameObject(name, components);
		if (parent != null) {
			o.transform.parent = parent.transform;
			o.transform.localPosition = Vector3.zero;
		}
		return o;
	}

	static T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();

	static GameObject Prefab(GameObject o)
	{
		Engine.Prefab(o);
		return o;
	}

	static void Point(string name, GameObject parent, float y) => Obj(name, parent).transform.localPosition = new Vector3(0, y);

	static GameObject Visible(string name, string sprite, int width, int height, GameObject parent = null)
	{
		var o = Obj(name, parent);
		o.AddComponent<SpriteRenderer>().sprite = Spr(sprite, width, height);
		return o;
	}

	/// <summary>
	/// A root canvas: the screen's size, its centre at the screen's centre.
	/// </summary>
	static GameObject Canvas()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
		return canvas;
	}

	static GameObject UI(string name, GameObject parent, params Type[] components) =>
		Obj(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

	static GameObject Btn(string name, GameObject parent, UnityAction click)
	{
		var button = UI(name, parent, typeof(Image), typeof(Button));
		button.GetComponent<Image>().sprite = Spr("button_" + name.ToLower());
		if (click != null) {
			button.GetComponent<Button>().onClick.AddListener(click);
		}
		return button;
	}

	static Sprite Spr(string name, int width = 100, int height = 100)
	{
		var sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static AudioClip[] Clips(params string[] names) => names.Select(n => AudioClip.Create(n, 44100, 2, 44100, false)).ToArray();
}
