// The episode scene: the HUD (inventory, phone, quest banner, pause menu, bubbles), the Player's FSM,
// a drop zone on the ground and the interaction marker pool. Conversations, cutscenes and FSM graphs are played
// from the example with `call Messenger Broadcast ...` and `fsm`.
using Lorrorio.EoH;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Episode()
	{
		// The localization manager is created before any other scene object.
		new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
		Camera camera = SceneParts.Camera();
		camera.name = "Main Camera";
		// The MainCamera tag makes this camera Camera.main, which ScreenPoint and Under use to
		// convert between screen and world.
		camera.tag = "MainCamera";
		Camera zoom = SceneParts.Obj("ZoomCamera", null, 900, 300, -10).AddComponent<Camera>();
		zoom.orthographic = true;
		// A depth of -1 renders the zoom camera before cameras with higher depth.
		zoom.depth = -1;
		zoom.gameObject.AddComponent<ManagedCamera>();

		GameObject player = SceneParts.Sprite("Player", null, "player", 300, 250);
		player.tag = "Player";
		PlayMakerFSM fsm = player.AddComponent<PlayMakerFSM>();
		fsm.FsmName = "PlayerFSM";
		fsm.FsmVariables.GetFsmString("DroppedItemId");
		fsm.FsmVariables.GetFsmGameObject("DropTarget");
		// PickedPoint is set to the Stump's own position, (1000, 250).
		fsm.Fsm.GetFsmVector3("PickedPoint").Value = new Vector3(1000, 250, 0);
		// Ground spans x 0 to 1280 and y 0 to 300. The Stump, on the DropZone layer, is 150 by 150
		// around (1000, 250) and one unit nearer the camera.
		EpisodeCollider("Ground", "Ground", 640, 150, 0, 1280, 300);
		EpisodeCollider("Stump", "DropZone", 1000, 250, -1, 150, 150);

		GameObject hud = SceneParts.UI("HUD", null, 640, 360);
		hud.AddComponent<Canvas>();
		UIHud uiHud = hud.AddComponent<UIHud>();

		GameObject inventoryGo = SceneParts.UI("Inventory", hud, 640, 60);
		EpisodePanelAnimator(inventoryGo);
		UIInventory inventory = inventoryGo.AddComponent<UIInventory>();
		SceneParts.Button("Button", inventoryGo, inventory, "OnInventoryButtonClicked");
		inventory.itemList = (RectTransform)SceneParts.UI("List", inventoryGo, 640, 60).transform;
		// The drag layer is a full-screen panel directly under the HUD, outside the inventory.
		inventory.dragParent = (RectTransform)SceneParts.UI("DragLayer", hud, 640, 360).transform;
		inventory.notificationText = SceneParts.UI("Badge", inventoryGo, 700, 100).AddComponent<Text>();
		inventory.inventoryItemPrefab = EpisodeItemPrefab();

		GameObject phoneGo = SceneParts.UI("Phone", hud, 1200, 360);
		EpisodePanelAnimator(phoneGo);
		UIPhone phone = phoneGo.AddComponent<UIPhone>();
		SceneParts.Button("PhoneButton", phoneGo, phone, "TogglePhone");
		phone.backPanel = SceneParts.Button("BackPanel", phoneGo, phone, "ClosePhone").gameObject;
		// The back panel starts hidden, and so does the quest log panel below.
		phone.backPanel.SetActive(false);
		EoHQuestLogWindow questLog = SceneParts.UI("QuestLog", phoneGo, 1200, 360).AddComponent<EoHQuestLogWindow>();
		questLog.panel = SceneParts.UI("Panel", questLog.gameObject, 1200, 360);
		questLog.panel.SetActive(false);
		SceneParts.Set(phone, "_questLog", questLog);
		phone.muteMusicToggle = EpisodeToggle("MusicToggle", phoneGo, phone, "OnMuteMusicValueChanged", out phone.musicOn, out phone.musicOff);
		phone.muteVoiceToggle = EpisodeToggle("VoiceToggle", phoneGo, phone, "OnMuteVoiceValueChanged", out phone.voiceOn, out phone.voiceOff);
		SceneParts.Button("HomeButton", phoneGo, phone, "OnHomeButtonClicked");

		UIMainQuest banner = SceneParts.UI("QuestBanner", hud, 640, 650).AddComponent<UIMainQuest>();
		Animator bannerPanel = SceneParts.UI("Panel", banner.gameObject, 640, 650).AddComponent<Animator>();
		// The quest banner's animator has two states, moved between by the Show and Hide triggers.
		bannerPanel.AddState("Hidden");
		bannerPanel.AddState("Shown");
		bannerPanel.AddTransition("Hidden", "Show", "Shown");
		bannerPanel.AddTransition("Shown", "Hide", "Hidden");
		SceneParts.Set(banner, "_panel", bannerPanel);
		SceneParts.Set(banner, "_text", SceneParts.Label("Title", bannerPanel.gameObject, null));
		SceneParts.Set(phone, "_mainQuestUpdate", banner);

		GameObject pauseGo = SceneParts.UI("PauseMenu", hud, 40, 680);
		UIPauseMenu pause = pauseGo.AddComponent<UIPauseMenu>();
		SceneParts.Button("PauseButton", pauseGo, pause, "ToggleMenu");
		SceneParts.Set(pause, "_musicButton", SceneParts.UI("MusicButton", pauseGo, 40, 620));
		SceneParts.Set(pause, "_soundButton", SceneParts.UI("SoundButton", pauseGo, 40, 560));
		SceneParts.Set(pause, "_homeButton", SceneParts.Button("HomeButton", pauseGo, pause, "OnHomeButtonClicked").gameObject);
		SceneParts.Set(pause, "_clickBehindField", SceneParts.Button("ClickBehind", pauseGo, pause, "Close").gameObject);

		// The array holds the canvas groups of the inventory, the phone and the pause menu, in
		// that order.
		SceneParts.Set(uiHud, "components", new[] { inventoryGo.AddComponent<CanvasGroup>(), phoneGo.AddComponent<CanvasGroup>(), pauseGo.AddComponent<CanvasGroup>() });
		SceneParts.Set(uiHud, "_inventory", inventory);
		SceneParts.Set(uiHud, "_phone", phone);

		GameObject bubbles = SceneParts.UI("ResponseBubbles", hud, 640, 400);
		((RectTransform)bubbles.transform).sizeDelta = new Vector2(400, 100);
		UIResponseBubbleGroup group = bubbles.AddComponent<UIResponseBubbleGroup>();
		group.rightTip = SceneParts.UI("RightTip", bubbles);
		group.leftTip = SceneParts.UI("LeftTip", bubbles);
		SceneParts.UI("Dorothy", hud, 640, 20).AddComponent<UIDorothy>();

		// The marker prefab is a canvas holding one Image, and it is the only prefab in the pool;
		// the pool is registered under the same name as its poolName.
		GameObject marker = Host.CreatePrefab("InteractionMarkerCanvas");
		marker.AddComponent<Canvas>();
		SceneParts.UI("Marker", marker).AddComponent<Image>();
		GameObject pool = Host.CreatePrefab("InteractionMarkerPool");
		SpawnPool spawnPool = pool.AddComponent<SpawnPool>();
		spawnPool.poolName = "InteractionMarkerPool";
		spawnPool.prefabList.Add(marker.transform);
		Host.RegisterPrefab("InteractionMarkerPool", pool);
	}

	static void EpisodeCollider(string name, string layer, float x, float y, float z, float width, float height)
	{
		// The box collider is 3D with a depth of one unit; the layer is looked up by name.
		GameObject go = SceneParts.Obj(name, null, x, y, z);
		go.layer = LayerMask.NameToLayer(layer);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
	}

	/// <summary>Layer 0 closed/opened by the Open and Close triggers, layer 1 Hidden, Notify (a stray trigger is used up).</summary>
	static void EpisodePanelAnimator(GameObject go)
	{
		Animator animator = go.AddComponent<Animator>();
		animator.AddState("Closed", "closed");
		animator.AddState("Opened", "opened");
		animator.AddState("Hidden", null, 1);
		animator.AddState("Notify", null, 1);
		animator.AddTransition("Closed", "Open", "Opened");
		animator.AddTransition("Opened", "Close", "Closed");
		// Because of these self-transitions, a Close sent while the panel is closed, or an Open
		// sent while it is opened, is consumed without changing state.
		animator.AddTransition("Closed", "Close", "Closed");
		animator.AddTransition("Opened", "Open", "Opened");
		animator.AddTransition("Hidden", "Notify", "Notify");
		animator.AddTransition("Notify", "Notify", "Notify");
	}

	static Toggle EpisodeToggle(string name, GameObject parent, Object target, string method, out GameObject on, out GameObject off)
	{
		// The toggle sits at its parent's position, and its On and Off children are handed back
		// through the out parameters.
		GameObject go = SceneParts.UI(name, parent, parent.transform.position.x, parent.transform.position.y);
		Toggle toggle = go.AddComponent<Toggle>();
		toggle.onValueChanged.AddPersistentListener(target, method);
		on = SceneParts.UI("On", go);
		off = SceneParts.UI("Off", go);
		return toggle;
	}

	/// <summary>A row of the inventory list: name label, icon, quantity, and the Animation played when acquired.</summary>
	static GameObject EpisodeItemPrefab()
	{
		GameObject item = Host.CreatePrefab("InventoryItem");
		UIInventoryItem row = item.AddComponent<UIInventoryItem>();
		// The row's Animation gets an empty clip.
		item.AddComponent<Animation>().clip = new AnimationClip();
		row.nameDisplay = SceneParts.Label("Name", item, null);
		row.icon = SceneParts.UI("Icon", item).AddComponent<Image>();
		row.quantityDisplay = SceneParts.UI("Quantity", item);
		row.quantityText = SceneParts.UI("Count", row.quantityDisplay).AddComponent<Text>();
		return item;
	}
}
