// The scene Unity would load: camera, canvas, menus, managers, and the prefabs the game loads by path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrataRen.MenuSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
	public const int Width = 1080, Height = 1920;

	// Screens replace the current menu; every other Menu is a popup (MenuManager.Close ignores screens).
	static readonly string[] Screens = { "SplashScreen", "InGameMenu", "MainMenu", "EndGameMenu", "FastForwardAnimationPopup" };

	static GGTweenAsset pulse;

	/// <summary>Builds the scene and wakes it (Main.Awake starts the services); Start runs in the first frame.</summary>
	public static Main Build()
	{
		Screen.SetResolution(Width, Height, false);
		var game = typeof(Main).Assembly;
		var cameraGo = Root("Main Camera");
		cameraGo.tag = "MainCamera";
		var camera = cameraGo.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 9.6f;
		cameraGo.transform.position = new Vector3(0, 0, -10);

		var eventSystem = Root("EventSystem");
		eventSystem.AddComponent<EventSystem>();
		var touch = Root("LeanTouch");
		touch.AddComponent<Lean.LeanTouch>();

		var canvas = UI("Canvas", null, new Vector2(Width, Height));
		canvas.SetActive(false);
		canvas.tag = "MainCanvas";
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(Width, Height);
		canvas.transform.position = new Vector3(Width / 2f, Height / 2f, 0);

		pulse = ScriptableObject.CreateInstance<GGTweenAsset>();
		pulse.tweens = new List<GGTweenData> { new GGTweenData { invokeType = InvokeType.Start, invokeId = "pulse", tweenType = TweenType.Scale,
			easingType = LeanTweenType.easeOutBack, from = new Vector3(1.2f, 1.2f, 1), to = Vector3.one, time = 0.3f } };

		var mainGo = Root("Main");
		var main = mainGo.AddComponent<Main>();
		var managerGo = UI("MenuManager", canvas.transform, new Vector2(Width, Height));
		main.menuManager = managerGo.AddComponent<MenuManager>();

		var menuTypes = game.GetTypes().Where(t => t.IsSubclassOf(typeof(Menu)) && !t.IsAbstract)
			.OrderBy(t => Screens.Contains(t.Name) ? 0 : 1).ThenBy(t => t.Name).ToList();
		var menus = new List<Menu>();
		foreach (var type in menuTypes)
		{
			bool popup = !Screens.Contains(type.Name);
			var go = UI(type.Name, managerGo.transform, new Vector2(Width, Height));
			go.SetActive(false);
			go.AddComponent<CanvasGroup>();
			var transition = go.AddComponent<TransitionController>();
			foreach (var name in new[] { "In", "Out" })
				((Transition)Get(transition, name)).duration = 0.25f;
			if (popup && type != typeof(TutorialPopup))  // TutorialPopup has its own overlay with a hole
				go.AddComponent<Image>().raycastTarget = true;  // blocks taps on what lies under the popup
			var menu = (Menu)go.AddComponent(type);
			Set(menu, "isPopup", popup);
			menus.Add(menu);
		}
		Wire(menus);
		foreach (var menu in menus)
			LayOut(menu.gameObject);

		var floating = UI("FloatingImageManager", canvas.transform, Vector2.zero);
		var floatingManager = floating.AddComponent<FloatingImageManager>();
		floatingManager.data = new List<FloatingImageData> { Flight(floating, "gold", Height - 100), Flight(floating, "level", Height - 200) };

		var notifications = UI("IngameNotificationUIController", canvas.transform, new Vector2(Width, 600));
		notifications.transform.position = new Vector3(Width / 2f, Height - 400, 0);
		var notificationController = notifications.AddComponent<IngameNotificationUIController>();
		var content = UI("content", notifications.transform, new Vector2(Width, 600));
		content.AddComponent<VerticalLayoutGroup>();
		Replace(notificationController, "content", content.transform);
		var note = Template("Notification", true);
		note.AddComponent<CanvasGroup>();
		var noteController = note.AddComponent<IngameNotificationUIObjectController>();
		((RectTransform)noteController.container.transform).sizeDelta = new Vector2(600, 120);
		Replace(notificationController, "prefab", noteController);

		UI("TutorialController", canvas.transform, Vector2.zero).AddComponent<BrataRen.Tutorial.TutorialController>();

		RegisterPrefabs();
		mainGo.SetActive(true);  // Main.Awake: services and config
		foreach (var ride in Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Attraction).GetEntities())
			EngineHost.RegisterResource("Prefabs/Rides/" + ride.id.value, Template(ride.id.value, false));
		WheelItems(menus.OfType<AttendantWheelPopup>().First());
		cameraGo.SetActive(true);
		eventSystem.SetActive(true);
		touch.SetActive(true);
		canvas.SetActive(true);
		return main;
	}

	/// <summary>The prefab fields of the menus and what their items carry.</summary>
	static void Wire(List<Menu> menus)
	{
		foreach (var menu in menus)
		{
			switch (menu)
			{
				case InGameMenu hud:
					foreach (var go in new[] { hud.LevelImage, hud.DiamondImageLevel, hud.DiamondImage, hud.GoldImage })
						Pulse(go);
					hud.levelUpParticle.AddComponent<Animator>();
					hud.PrestigeButtonContainer.AddComponent<Animator>();
					hud.BoostSprites = new Sprite[2];
					hud.FastForwardSprites = new Sprite[2];
					Nest(hud, "BoosterPackContainer", "BoosterPackButton", "BoosterPackBg");  // the offer button shows only while an offer runs
					// Fast forward is offered only with idle income; the boost timer shows only while a boost runs.
					Nest(hud, "FastForwardContainer", "FastForwardButton", "FastForwardImage");
					Nest(hud, "BoostPowerupActiveContainer", "boostPowerupTimeText");
					Nest(hud, "PrestigeButtonContainer", "PrestigeButton");
					break;
				case FastForwardPopup fastForward:
					Set(fastForward, "fastForwardSprites", new Sprite[2]);
					Nest(fastForward, "infoContainerWithFastForward", "countdownText");  // the cooldown shows while it runs
					break;
				case VisitorRushPopup rush:
					Nest(rush, "infoContainerWithVisitorRush", "timeText");
					break;
				case BoostPowerupPopup boost:
					Nest(boost, "infoContainerWithActiveBooster", "timeText");
					break;
				case PrestigePopup prestige:  // the gate that blocks prestige: its timer or its requirement
					Nest(prestige, "timerContainer", "timer");
					Nest(prestige, "requirementContainer", "requirement");
					break;
				case AttendantWheelPopup wheel:
					Set(wheel, "wheelItemSprites", new Sprite[2]);
					// The result and its buttons show only once the wheel stops.
					Nest(wheel, "infoContainer", "attendantId", "boostInfo");
					Nest(wheel, "rewardedButton", "rewardedContainer", "rewardedLoading");
					Nest(wheel, "buttonContainer", "okButton", "rewardedButton");
					var second = wheel.transform.GetChild(1).gameObject;  // blocks input while its ad plays
					if (second.GetComponent<CanvasGroup>() == null)
						second.AddComponent<CanvasGroup>();
					break;
				case MainMenu mainMenu:
					mainMenu.sound.gameObject.AddComponent<ToggleButton>();
					UI("icon", mainMenu.sound.transform, Vector2.zero).AddComponent<Image>();
					break;
				case TutorialMenu howToPlay:
					Set(howToPlay, "tutorials", new Sprite[3]);  // the how-to-play pages
					break;
				case AttractionPurchasePopup purchase:
					Replace(purchase, "attractionListItemPrefab", Item<AttractionItemUIController>("AttractionItem"));
					break;
				case GlobalUpgradePopup upgrades:
					Replace(upgrades, "globalUpgradeItemPrefab", Item<GlobalUpgradeItemUIController>("GlobalUpgradeItem"));
					// The daily block shows its offer buttons or its countdown, never both.
					Nest(upgrades, "DailyUpgradeButtonContainer", "DailyUpgradeBuyButton", "DailyUpgradeRewardedButton", "DailyUpgradePriceText");
					Nest(upgrades, "DailyUpgradeRewardedButton", "DailyRewardedInfoContainer", "DailyRewardedLoadingContainer");
					Nest(upgrades, "DailyUpgradeRemainingContainer", "DailyUpgradeRemainingText");
					Nest(upgrades, "RemoveAdsContainer", "RemoveAdsButton", "RemoveAdsText");  // offered until ads are removed
					break;
				case PickPerkPopup perks:
					var perk = Item<PerkUIController>("Perk");
					perk.GetComponent<PerkUIController>().selectButton.gameObject.AddComponent<CanvasGroup>();
					Replace(perks, "prekUiPrefab", perk);
					break;
				case ShopPopup shop:
					Replace(shop.list, "prefab", Item<ShopItem>("ShopItem"));
					Nest(shop, "RemoveAdsContainer", "RemoveAdsButton", "RemoveAdsText");
					break;
				case RemoveAdsMenu removeAds:  // the result overlays are tapped away and start hidden
					foreach (var go in new[] { removeAds.successContainer, removeAds.failedContainer })
						go.AddComponent<Button>();
					foreach (var go in new[] { removeAds.loadingContainer, removeAds.successContainer, removeAds.failedContainer })
						go.SetActive(false);
					break;
				case BoosterPackPopup pack:
					Replace(Get(pack, "list"), "prefab", Item<BoosterPackItem>("BoosterPackItem"));
					break;
				case ChallengesPopup challenges:
					var challenge = Item<ChallengeItem>("ChallengeItem").GetComponent<ChallengeItem>();
					// A ready challenge shows progress, claim and remove; a coming one its countdown and the ad that brings it now.
					Nest(challenge, "readyContainer", "claimButton", "rewardText", "progressionText", "progressionImage", "removeButton");
					Nest(challenge, "timerContainer", "timerText", "rewardedButton");
					Nest(challenge, "rewardedButton", "rewardedText", "loadingContainer");
					Replace(Get(challenges, "list"), "prefab", challenge.gameObject);
					break;
			}
		}
	}

	/// <summary>The wheel shows one item per attendant other than the first, six at least.</summary>
	static void WheelItems(AttendantWheelPopup wheel)
	{
		int count = Math.Max(6, Contexts.sharedInstance.config.GetGroup(ConfigMatcher.AttendantConfig).count - 1);
		var items = new WheelItem[count];
		for (int i = 0; i < count; i++)
			items[i] = UI("WheelItem", Of(wheel, "wheelContainer"), Vector2.zero).AddComponent<WheelItem>();
		Set(wheel, "wheelItems", items);
	}

	static void RegisterPrefabs()
	{
		var slot = Template("Slot", false);
		var slotCollider = slot.AddComponent<CircleCollider2D>();
		slotCollider.radius = 1f;
		Replace(slot.AddComponent<SlotViewController>(), "col", slotCollider);
		EngineHost.RegisterResource("Prefabs/Slot", slot);

		var construction = Template("RideConstruction", false);
		construction.AddComponent<CircleCollider2D>().radius = 1f;
		construction.AddComponent<RideConstructionViewController>();
		Buttons(construction);
		EngineHost.RegisterResource("Prefabs/RideConstruction", construction);

		var panel = Template("RideUI", false);
		var panelController = panel.AddComponent<AttractionWorldUIController>();
		foreach (var name in new[] { "topContainer", "incomeBoostButton", "periodBoostButton", "automateButton" })
			Pulse(Of(panelController, name).gameObject);
		UI("animator", Of(panelController, "automateDisabledGO"), Vector2.zero).AddComponent<Animator>();
		((Button)Get(panelController, "automateButton")).gameObject.AddComponent<CanvasGroup>();  // locked while its ad loads
		// The popups of the automate button hold their buttons and start hidden.
		Nest(panelController, "automateButton", "automateDisabledGO", "automateEnabledGO");
		Nest(panelController, "automateRewardedButton", "automateRewardedLoadingImage", "automateRewardedContentContainer");
		Nest(panelController, "automateButtonsContainer", "automateGoldButton", "automateGoldCostText", "automateRewardedButton");
		Nest(panelController, "attendantUpgradeButtonContainer", "attendantUpgradeButton", "attendantUpgradeButtonText");
		Nest(panelController, "attendantRerollRewardedButton", "attendantRerollRewardedLoading", "attendantRerollRewardedContainer");
		Nest(panelController, "attendantRerollDiamondButton", "attendantRerollDiamondButtonText");
		Nest(panelController, "attendantRerollButtonContainer", "attendantRerollRewardedButton", "attendantRerollDiamondButton");
		Nest(panelController, "attendantUpgradeContainer", "attendantUpgradeButtonContainer", "attendantRerollButtonContainer",
			"currentAtttendantImage", "currentAttendantName", "currentAttendantInfo");
		((GameObject)Get(panelController, "automateButtonsContainer")).SetActive(false);
		((GameObject)Get(panelController, "attendantUpgradeContainer")).SetActive(false);
		// The panel's parts sit apart (world units from the panel, which is below the ride), so a
		// tutorial highlight around one of them leaves the others outside.
		foreach (var (name, x, y) in new[] { ("incomeBoostButton", -1.3f, 0f), ("periodBoostButton", 1.3f, 0f),
			("automateButton", 2.6f, 1.8f), ("automateButtonsContainer", 0f, 3.6f), ("attendantUpgradeContainer", 0f, 3.6f) })
			Of(panelController, name).localPosition = new Vector3(x, y, 0);
		Buttons(panel);
		var ride = Template("Ride", false);
		ride.AddComponent<CircleCollider2D>().radius = 1.5f;
		Replace(ride.AddComponent<AttractionViewController>(), "uiPrefab", panel);
		EngineHost.RegisterResource("Prefabs/Ride", ride);

		var plain = new[] { "Prefabs/Test", "Prefabs/GameBackground" }
			.Concat(Enumerable.Range(1, 5).Select(i => "Prefabs/IdleCrowd/Character" + i))
			.Concat(new[] { "StandartAttendant", "HotDogSeller", "IcecreamSeller", "LemonJuiceSeller", "BalloonSeller", "CottonSugarSeller", "PotatoSeller" }
				.Select(n => "Prefabs/Attendants/" + n));
		foreach (var path in plain)
			EngineHost.RegisterResource(path, Template(path.Substring(path.LastIndexOf('/') + 1), false));

		EngineHost.RegisterResource("FloatingText", ScriptableObject.CreateInstance<FloatingText>());
	}

	/// <summary>Puts the objects of the named fields under the object of the parent field.</summary>
	static void Nest(object owner, string parent, params string[] children)
	{
		foreach (var child in children)
			Of(owner, child).SetParent(Of(owner, parent), false);
	}

	/// <summary>The transform of the named GameObject or Component field.</summary>
	static Transform Of(object owner, string name) => Get(owner, name) is GameObject go ? go.transform : ((Component)Get(owner, name)).transform;

	static FloatingImageData Flight(GameObject manager, string id, float y)
	{
		var target = UI(id + "Target", manager.transform, Vector2.zero);
		target.transform.position = new Vector3(Width / 2f, y, 0);
		var icon = Template(id + "Icon", true).AddComponent<FloatingImageObject>();
		icon.curve = new AnimationCurve();
		icon.time = 0.5f;
		icon.destroyDelay = 0.1f;
		return new FloatingImageData { id = id, target = target, prefab = icon, onCompleteAction = id + "_pulse" };
	}

	/// <summary>A list item template carrying T, its buttons sized for taps.</summary>
	static GameObject Item<T>(string name) where T : Component
	{
		var go = Template(name, true);
		go.AddComponent<T>();
		Buttons(go);
		return go;
	}

	/// <summary>Every button gets its Image (the code reads it) and a size, so it can be hit.</summary>
	static void Buttons(GameObject root)
	{
		foreach (var button in root.GetComponentsInChildren<Button>(true))
		{
			if (button.GetComponent<Image>() == null)
				button.gameObject.AddComponent<Image>();
			if (button.transform is RectTransform rt)
				rt.sizeDelta = new Vector2(150, 90);
		}
	}

	/// <summary>Lines a menu's buttons up along the right edge, ten a column, so each has its own point and the
	/// park stays free for taps.</summary>
	static void LayOut(GameObject menu)
	{
		Buttons(menu);
		int i = 0;
		foreach (var button in menu.GetComponentsInChildren<Button>(true))
		{
			button.transform.position = new Vector3(Width - 40 - (i / 10) * 90, Height - 300 - (i % 10) * 90, 0);
			((RectTransform)button.transform).sizeDelta = new Vector2(80, 80);
			i++;
		}
	}

	static void Pulse(GameObject go)
	{
		var tween = go.GetComponent<GGTween>() ?? go.AddComponent<GGTween>();
		tween.tweenAssets = new List<GGTweenAsset> { pulse };
		tween.customTweens = new List<GGTweenData>();
	}

	static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>A prefab asset: outside the scene, never woken; Instantiate makes live copies.</summary>
	static GameObject Template(string name, bool ui) => EngineHost.NewPrefab(name, ui ? new[] { typeof(RectTransform) } : Type.EmptyTypes);

	static GameObject UI(string name, Transform parent, Vector2 size)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent, false);
		((RectTransform)go.transform).sizeDelta = size;
		return go;
	}

	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				yield return f;
	}

	static FieldInfo Field(object target, string name) => Fields(target.GetType()).First(f => f.Name == name);

	static object Get(object target, string name) => Field(target, name).GetValue(target);

	static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

	/// <summary>Sets a serialized field, dropping the blank child the stand-in made for it.</summary>
	static void Replace(object owner, string name, UnityEngine.Object value)
	{
		var old = Get(owner, name);
		var oldGo = old as GameObject ?? (old as Component)?.gameObject;
		Set(owner, name, value);
		if (oldGo != null && oldGo != (value as GameObject ?? (value as Component)?.gameObject))
			UnityEngine.Object.DestroyImmediate(oldGo);
	}
}
