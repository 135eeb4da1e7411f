using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the UI prefabs the scripts load (panels, HUD, popups, their list rows), the
/// tutorial with its guided run, the debug overlay, and a blank clip for every sound effect.
/// Only what the code needs is built here; Build.Fill gives every other field a placeholder.
/// Listeners that the prefabs' inspector wired are added as method groups of the prefab's own
/// components: Instantiate points them at the copy's.
/// </summary>
public static class UiPrefabs
{
	const string UiPath = "Prefabs/UI/";
	const string PopupPath = UiPath + "Popup/";
	const string HudPath = UiPath + "HUD/";
	/// List rows: prefabs held by fields, never loaded by path.
	const string RowPath = UiPath + "Rows/";

	/// The store's products, in the order of Redeem's sprites: three coin packs, four item packs.
	static readonly string[] products =
	{
		Config.iap_coin_1, Config.iap_coin_2, Config.iap_coin_3,
		Config.iap_pack_1, Config.iap_pack_2, Config.iap_pack_3, Config.iap_pack_4,
	};

	public static void Register()
	{
		Panel<Loading>(UiPath + "Loading");
		Panel<Intro>(UiPath + "Intro");
		// The close button shows on the last page.
		Panel<ComicStrip>(UiPath + "ComicStrip", c =>
			c.closeButton = Child<Button>(c.gameObject, "closeButton", b => b.onClick.AddListener(c.OnCloseButtonPressed), false));
		Panel<MainMenu>(UiPath + "MainMenu", m =>
		{
			// SwipeRotate looks its EventTrigger up on its own object.
			m.swipeRotate = Child<SwipeRotate>(m.gameObject, "swipeRotate", s => Build.Add<EventTrigger>(s.gameObject));
			// Shown when a rewarded ad is ready.
			m.watchAd = Hidden(m.gameObject, "watchAd");
			m.rateBtn = Child<Button>(m.gameObject, "rateBtn", b => b.onClick.AddListener(m.ClickRateUs)).gameObject;
		});
		Panel<GameplayUI>(UiPath + "GameplayUI", g =>
		{
			g.magnetBar = Hidden(g.gameObject, "magnetBar");
			g.DoubleCoinBar = Hidden(g.gameObject, "DoubleCoinBar");
		});
		Panel<Image>(UiPath + "Dimmer");
		Panel<CoinContainer>(HudPath + "CoinContainer");
		Panel<HighscoreContainer>(HudPath + "HighscoreContainer");
		Panel<CountDownUI>(HudPath + "CountDownUI");

		var boostRow = BoostRow("PrepareBoostItem");
		var passiveRow = BoostRow("PrepareBoostItemPassive", true);
		Popup<PreparePlay>("PreparePlay", p => p.list = Child<ItemList>(p.gameObject, "list", l =>
		{
			l.prefab = boostRow;
			l.prefabpassive = passiveRow;
		}));
		Shop();
		Popup<Setting>("Setting", s =>
		{
			s.sfxToggle = Toggle(s.gameObject, "sfxToggle", s.OnSFXChanged);
			s.bgmToggle = Toggle(s.gameObject, "bgmToggle", s.OnBGMChanged);
			// Like the toggles, they start as the saves do: sound on.
			s.sfxOff = Child<Image>(s.gameObject, "sfxOff", null, false);
			s.bgmOff = Child<Image>(s.gameObject, "bgmOff", null, false);
		});
		Popup<Redeem>("RedeemPopup", r =>
		{
			r.redeemPhase = Build.Obj("redeemPhase", r.transform);
			r.redeemLabel = Label(r.redeemPhase, "redeemLabel", "INPUT YOUR VOUCHER CODE");
			r.redeemCode = Child<InputField>(r.redeemPhase, "redeemCode");
			r.successPhase = Hidden(r.gameObject, "successPhase");
			r.successLabel = Child<Text>(r.successPhase, "successLabel");
			r.successImage = Child<Image>(r.successPhase, "successImage");
			r.rewardIcon = Child<Animator>(r.successPhase, "rewardIcon");
			r.loadingContainer = Hidden(r.gameObject, "loadingContainer");
			r.blinkPS = Hidden(r.gameObject, "blinkPS");
			r.packSprites = products.Select(Build.Sprite).ToArray();
		});
		Popup<ReviveUI>("Revive", r =>
		{
			// Each timer text fades with an Animator on its own object.
			r.timerTextCurrent = Child<TextMeshProUGUI>(r.gameObject, "timerTextCurrent", t => Build.Add<Animator>(t.gameObject));
			r.timerTextNext = Child<TextMeshProUGUI>(r.gameObject, "timerTextNext", t => Build.Add<Animator>(t.gameObject));
		});
		Popup<GameOver>("GameOver", g => g.rewardedAds = Hidden(g.gameObject, "rewardedAds"));
		Popup<Pause>("Pause");
		Popup<ConfirmPopup>("ConfirmPopup");
		Popup<RateUs>("RateUs", r =>
		{
			r.rateUsPanel = Build.Obj("rateUsPanel", r.transform);
			r.rewardMessage = Child<TextMeshProUGUI>(r.rateUsPanel, "rewardMessage");
			r.giftPanel = Hidden(r.gameObject, "giftPanel");
			Label(r.giftImage = Build.Obj("giftImage", r.giftPanel.transform), "text", "Shield Barrier x5");
		});
		Popup<MessagePopup>("MessagePopup");

		Tutorial();
		DebugOverlay();
		foreach (string sfx in Enum.GetNames(typeof(SFX)))
			Resources.Register("Audio/SFX/" + sfx, Build.Clip(sfx));
	}

	static void Shop()
	{
		var coinRow = Row<ShopCoinItem>("ShopCoinItem");
		var boostRow = Row<ShopBoostListItem>("ShopBoostListItem", r => r.iconPlus = Hidden(r.gameObject, "iconPlus"));
		var packRow = Row<ShopPackItem>("ShopPackItem");
		Popup<ShopContainer>("ShopContainer", s =>
		{
			s.shopCoin = Child<ShopCoin>(s.gameObject, "shopCoin", c =>
			{
				c.prefab = coinRow;
				c.packSprites = products.Take(3).Select(Build.Sprite).ToArray();
				Label(c.loading = Hidden(c.gameObject, "loading"), "text", "Loading...");
			});
			s.shopBoostItem = Child<ShopBoostItem>(s.gameObject, "shopBoostItem", b => b.prefab = boostRow);
			s.shopPack = Child<ShopPack>(s.gameObject, "shopPack", p =>
			{
				p.prefab = packRow;
				p.packIcons = products.Skip(3).Select(Build.Sprite).ToArray();
				Label(p.loading = Hidden(p.gameObject, "loading"), "text", "Loading...");
			});
			// The tab bar below the lists, with its labels; the open tab's button is not interactable.
			s.coinShopBtn = Child<Button>(s.gameObject, "coinShopBtn", b => b.onClick.AddListener(s.ClickShopCoin));
			s.coinShopTxt = Label(s.coinShopBtn.gameObject, "coinShopTxt", "Coin");
			s.shopItemBtn = Child<Button>(s.gameObject, "shopItemBtn", b => b.onClick.AddListener(s.ClickShopItem));
			s.shopItemTxt = Label(s.shopItemBtn.gameObject, "shopItemTxt", "Item");
			s.shopPackBtn = Child<Button>(s.gameObject, "shopPackBtn", b => b.onClick.AddListener(s.ClickShopPack));
			s.shopPackTxt = Label(s.shopPackBtn.gameObject, "shopPackTxt", "Pack");
			// Shown on the coin and pack tabs until a purchase disables the ads.
			Label(s.adsText = Hidden(s.gameObject, "adsText"), "text", "Any purchase removes the ads");
		});
	}

	/// A row of the prepare-play list; its "+" badge shows for Revive only. A passive row (Revive,
	/// Start Dash) only shows the amount: its toggle is hidden.
	static PrepareBoostItemUI BoostRow(string name, bool passive = false) =>
		Row<PrepareBoostItemUI>(name, r =>
		{
			r.plusIcon = Hidden(r.gameObject, "plusIcon");
			if (passive) r.toggle = Child<Toggle>(r.gameObject, "toggle", null, false);
		});

	static void DebugOverlay()
	{
		// The button and its label sit under the item's rectTransform, the part moved into the grid.
		var button = Row<DebugButtonItem>("DebugButtonItem", d =>
		{
			d.rectTransform = Rect(d.gameObject, "rectTransform");
			d.btn = Child<Button>(d.rectTransform.gameObject, "btn");
			d.text = Child<Text>(d.rectTransform.gameObject, "text");
		});
		Panel<DebugPrefab>("Prefabs/Debugger/DebugPrefab", d =>
		{
			d.btnPrefab = button;
			d.debugContainer = Hidden(d.gameObject, "debugContainer");
			d.gridContainer = Rect(d.debugContainer, "gridContainer");
		});
	}

	#region Tutorial
	/// Where Initializer places the tutorial; its track is set back by as much to lie at the origin.
	static readonly Vector3 tutorialSpawn = new Vector3(100.8204f, 327.6281f, 0f);
	static readonly float[] laneX = { CatController.POS_LEFT, CatController.POS_MID, CatController.POS_RIGHT };
	/// Across the three lanes (1.5 wide), and a trigger's height above the ground ray's reach.
	const float TrackWidth = 4.5f;
	const float TriggerBottom = 0.2f;

	/// The tutorial: its steps (buttons call TutorialPrefab's handlers) and the guided run, laid
	/// on its own ground along the hero's path (+z from 0) while the pool's lanes stay hidden. The
	/// run ends frozen at z 56, before the hero is moved back at z 60.
	static void Tutorial() => Panel<TutorialPrefab>("Prefabs/Tutorial/TutorialPrefab", tp =>
	{
		var root = tp.gameObject;
		Build.Add<Canvas>(root);
		Build.Add<TutorialSetTimeScale>(root);
		GameObject Step(string name, string text, params (string label, UnityAction onClick)[] buttons)
		{
			var step = Hidden(root, name);
			Label(step, "text", text);
			foreach (var (label, onClick) in buttons)
				Label(Child<Button>(step, label, b => b.onClick.AddListener(onClick)).gameObject, "text", label);
			return step;
		}
		void Hides(GameObject shown, params GameObject[] steps) => Build.Add<HideOnShow>(shown, h => h.steps = steps);
		tp.phase0 = Step("phase0", "Welcome, runner! Shall we learn the basics?", ("Start", tp.GoPhase1), ("Skip", tp.SkipTutorial));
		tp.phase1 = Step("phase1", "Before a run, pick a boost to take along.", ("Next", tp.GoPhase2));
		tp.phase2 = Step("phase2", "Choose the Shield Barrier.", ("Shield Barrier", tp.SetBoostItemTutorial));
		tp.phase3 = Step("phase3", "Your shield is packed. Let's run!", ("Play", tp.ToTutorial));
		tp.phase4 = Step("phase4", "Your item waits here.");
		tp.phase5 = Step("phase5", "The coins you pick up are counted here.");
		tp.phase6 = Step("phase6", "Your score grows as you run.");
		tp.phase8 = Step("phase8", "Tap here to pause.");
		tp.phase7 = Step("phase7", "Swipe to change lanes, jump and slide.");
		Build.Add<TutorialPhase7>(tp.phase7, p => p.phase8 = tp.phase8);
		// The run's first hint replaces the Play step.
		Hides(tp.phase7, tp.phase3);
		tp.phase9 = Step("phase9", "Revive items let you run on after a crash.");
		// The hint that using the item (GoPhase11) or the skill (GoPhase10) hides.
		tp.phase10 = Step("phase10", "Tap your item to raise the shield, or your skill when it is ready.");
		tp.phase11 = Step("phase11", "Shield used!");
		tp.phase11UI = Step("phase11UI", "The shield takes one hit for you.");
		tp.phase14 = Step("phase14", "You are ready. Have a good run!", ("Finish", tp.EndTutorial));
		tp.dimmer = Hidden(root, "dimmer");
		var finish = Step("finish", "Well done!", ("Next", tp.GoPhase14));

		var track = Build.Obj("Track", root.transform);
		track.transform.localPosition = -tutorialSpawn;
		Build.Box(track, new Vector3(0, -0.5f, 32.5f), new Vector3(TrackWidth, 1f, 75f), false);
		GameObject Trigger<T>(float z, Action<T> init, bool active = true) where T : Component
		{
			var go = At(track, typeof(T).Name, 0, z, active);
			Build.Box(go, new Vector3(0, TriggerBottom + 2f, 0), new Vector3(TrackWidth, 4f, 1f), true);
			Build.Add(go, init);
			return go;
		}

		Trigger<TutorialPhaseTrigger>(3, t => t.target = tp.phase7);
		// Oliver's skill needs three mana; a row in every lane.
		foreach (float z in new[] { 6f, 8f, 10f })
			foreach (float x in laneX)
			{
				var orb = At(track, "ManaOrb", x, z);
				orb.tag = "ManaOrb";
				Build.Add<LaneItem>(orb, i =>
				{
					i.itemType = LaneItemType.Mana;
					i.col = Build.Box(orb, new Vector3(0, TriggerBottom + 0.5f, 0), Vector3.one, true);
				});
			}
		// Swipe steps, built from the last: each freezes the run until its swipe, which unlocks the
		// next step (the last one the item step), and that hides the hint.
		GameObject next = null;
		foreach (var (move, z, text) in new[] { ("right", 35f, "Swipe right to change lanes."),
			("left", 28f, "Swipe left to change lanes."), ("slide", 21f, "Swipe down to slide."), ("jump", 14f, "Swipe up to jump.") })
		{
			var hint = Step(move + "Hint", text);
			var unlocks = next ?? Trigger<TutorialPhase>(41, p => p.helpTutorial = tp.phase10, false);
			Hides(unlocks, hint);
			Build.Add<SwipeTutorial>(hint, s =>
			{
				s.jump = move == "jump";
				s.slide = move == "slide";
				s.left = move == "left";
				s.right = move == "right";
				s.target = unlocks;
			});
			next = Trigger<TutorialPhase>(z, p => p.helpTutorial = hint, move == "jump");
		}
		// The blocker the shield takes, shown once the shield is up (GoPhase11).
		tp.phase11Gameplay = At(track, "phase11Gameplay", 0, 46, false);
		tp.phase11Gameplay.tag = "Obstacle";
		Build.Add<ObstacleInfo>(tp.phase11Gameplay, o =>
		{
			o.isInUse = true;
			o.col = new[] { Build.Box(o.gameObject, new Vector3(0, TriggerBottom + 1f, 0), new Vector3(TrackWidth, 2f, 1f), true) };
		});
		Trigger<TutorialPhase>(50, p => p.helpTutorial = tp.phase10);
		// Oliver's skill pose, forced once the run goes on.
		Trigger<TutorialPhaseTrigger>(50, t => t.target = Build.Add<UseSkillAnimationForce>(Hidden(track, "skillPose")).gameObject);
		Trigger<TutorialPhase>(56, p => p.helpTutorial = finish);
		// The closing step replaces what the run showed.
		Hides(tp.phase14, tp.phase7, tp.phase8, tp.phase11UI, tp.phase11Gameplay, finish);
	});

	static GameObject At(GameObject parent, string name, float x, float z, bool active = true)
	{
		var go = Build.Obj(name, parent.transform, active);
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}

	/// Stands in for the tutorial prefab's inspector wiring that no script does: when this object
	/// shows, the steps it follows are hidden (and a swipe hint stops reading swipes).
	public class HideOnShow : MonoBehaviour
	{
		public GameObject[] steps;
		void OnEnable()
		{
			foreach (var step in steps) step.SetActive(false);
		}
	}

	#endregion

	#region Helpers
	static GameObject Panel<T>(string path, Action<T> init = null) where T : Component =>
		Build.Prefab(path, root => Build.Add(root, init));

	/// A popup, with the Animator whose "Close" state PopupBase plays.
	static void Popup<T>(string name, Action<T> init = null) where T : PopupBase =>
		Panel<T>(PopupPath + name, p =>
		{
			Build.Add<Animator>(p.gameObject);
			init?.Invoke(p);
		});

	static T Row<T>(string name, Action<T> init = null) where T : Component =>
		Panel(RowPath + name, init).GetComponent<T>();

	static T Child<T>(GameObject parent, string name, Action<T> init = null, bool active = true) where T : Component =>
		Build.Add(Build.Obj(name, parent.transform, active), init);

	static GameObject Hidden(GameObject parent, string name) => Build.Obj(name, parent.transform, false);

	/// A UI object whose transform is a RectTransform.
	static RectTransform Rect(GameObject parent, string name)
	{
		var t = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
		t.SetParent(parent.transform, false);
		return t;
	}

	static Text Label(GameObject parent, string name, string text) => Child<Text>(parent, name, t => t.text = text);

	/// A toggle that starts on, wired to a handler.
	static Toggle Toggle(GameObject parent, string name, UnityAction<bool> onValueChanged) => Child<Toggle>(parent, name, t =>
	{
		t.isOn = true;
		t.onValueChanged.AddListener(onValueChanged);
	});
	#endregion
}
