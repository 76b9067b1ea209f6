// The main menu: Scene_Menu with its managers, episode list, profiles, banner and connection indicator; Scene_LoadScreen.
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static void Scene_Menu()
	{
		// Each manager gets its own GameObject named after its type, and nothing here keeps a
		// reference to them, so other code can reach them only through that object or through the
		// component itself.
		new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
		new GameObject("AudioManager").AddComponent<AudioManager>();
		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		new GameObject("SceneManager").AddComponent<SceneManager>();
		new GameObject("Updater").AddComponent<Updater>();
		new GameObject("IAPManager").AddComponent<IAPManager>();
		new GameObject("EpisodeManager").AddComponent<EpisodeManager>();
		new GameObject("AssetManager").AddComponent<AssetManager>();
		// Popup prefabs are built and registered before any menu UI exists, so the name
		// "LanguagePopup" handed to the language button further down already has a prefab under
		// Popups/LanguagePopup.
		RegisterMenuPopups();

		// Coordinates are screen units on a 1280x720 layout, so (640, 360) is the centre, and x
		// 1220 puts the option buttons near the right edge.
		GameObject canvas = SceneParts.UI("Canvas", null, 640, 360);
		canvas.AddComponent<Canvas>();

		// SceneParts.UI parents without keeping the world position and then sets the world
		// position, so every number passed here is an absolute screen position, not an offset from
		// the parent.
		GameObject menu = SceneParts.UI("MainMenu", canvas, 640, 360);
		UIMainMenu mainMenu = menu.AddComponent<UIMainMenu>();
		// Label places a new label at its parent's position, so the title is moved afterwards to y
		// 680, near the top.
		SceneParts.Label("Title", menu, "UI_MENU_TITLE").transform.position = new Vector3(640, 680, 0);
		// The right-hand buttons form one column at x 1220, each 60 units below the last: 680,
		// 620, 560, and 500 for the language button.
		MenuButton("OptionsButton", menu, 1220, 680, mainMenu, "OpenOptions", "UI_OPTIONS");
		MenuButton("MoreGamesButton", menu, 1220, 620, mainMenu, "OpenMoreGames", "UI_MORE_GAMES");
		MenuButton("ResetSavesButton", menu, 1220, 560, mainMenu, "ResetSaves", "UI_RESET_SAVES");

		GameObject episodesObject = SceneParts.UI("Episodes", menu, 640, 400);
		UIEpisodes episodes = episodesObject.AddComponent<UIEpisodes>();
		// Set finds the field by name through reflection, private fields included. A misspelled
		// name throws ArgumentException while the scene is built, not later.
		SceneParts.Set(episodes, "_episodesList", SceneParts.UI("List", episodesObject, 640, 400));
		SceneParts.Set(episodes, "_episodePrefab", EpisodePrefab());
		MenuButton("BuyAllButton", episodesObject, 640, 200, episodes, "BuyAll", "UI_BUY_ALL");
		// _episodes receives the UIEpisodes component, while _profiles below receives the
		// GameObject. Set passes each value as it is, so the value must fit the field's declared
		// type or the reflection call throws.
		SceneParts.Set(mainMenu, "_episodes", episodes);

		GameObject profilesObject = SceneParts.UI("Profiles", menu, 100, 400);
		UIProfiles profiles = profilesObject.AddComponent<UIProfiles>();
		SceneParts.Set(profiles, "_profilesList", SceneParts.UI("List", profilesObject, 100, 400));
		SceneParts.Set(profiles, "_profilePrefab", ProfilePrefab());
		// Both transitions use the same "Toggle" name, one in each direction, so the same trigger
		// alternates between Shown and Hidden.
		Animator profilesAnimator = profilesObject.AddComponent<Animator>();
		profilesAnimator.AddState("Shown");
		profilesAnimator.AddState("Hidden");
		profilesAnimator.AddTransition("Shown", "Toggle", "Hidden");
		profilesAnimator.AddTransition("Hidden", "Toggle", "Shown");
		SceneParts.Set(profiles, "_profilesAnimator", profilesAnimator);
		MenuButton("ProfilesButton", menu, 100, 680, profiles, "ToggleProfiles", "UI_PROFILES");
		SceneParts.Set(mainMenu, "_profiles", profilesObject);

		GameObject bannerObject = SceneParts.UI("Banner", menu, 640, 80);
		UIBanner banner = bannerObject.AddComponent<UIBanner>();
		// The banner's fields are public, so they are assigned directly instead of through Set.
		banner.fallbackBanner = SceneParts.Label("Fallback", bannerObject, "UI_BANNER_FALLBACK").gameObject;
		banner.bundleBanner = MenuButton("Bundle", bannerObject, 640, 80, banner, "OnBannerClicked", "UI_BANNER_BUNDLE");
		// The price text sits 60 units to the right of the bundle button's centre and is a child
		// of that button's object.
		banner.bundlePrice = SceneParts.UI("Price", banner.bundleBanner, 700, 80).AddComponent<Text>();

		// Popups is a later sibling of MainMenu under the canvas, so in Unity's UI draw order it
		// draws over the menu.
		GameObject popups = SceneParts.UI("Popups", canvas, 640, 360);
		UIPopupManager popupManager = popups.AddComponent<UIPopupManager>();
		GameObject background = SceneParts.UI("Background", popups, 640, 360);
		background.AddComponent<Image>();
		// The dimming background starts hidden; the popup manager receives it through _background.
		background.SetActive(false);
		SceneParts.Set(popupManager, "_background", background);
		// The extra argument travels through MenuButton into the button's persistent listener as
		// the value passed to OpenPopup.
		MenuButton("LanguageButton", menu, 1220, 500, popupManager, "OpenPopup", "UI_LANGUAGE", "LanguagePopup");

		GameObject indicatorObject = SceneParts.UI("ConnectionIndicator", canvas, 640, 40);
		UIConnectionIndicator indicator = indicatorObject.AddComponent<UIConnectionIndicator>();
		GameObject root = SceneParts.UI("Root", indicatorObject, 640, 40);
		GameObject loading = SceneParts.UI("Loading", root, 400, 40);
		SceneParts.Set(indicator, "_root", root);
		SceneParts.Set(indicator, "_connectionText", SceneParts.Label("Text", root, ""));
		SceneParts.Set(indicator, "_loadingIndicator", loading);
		SceneParts.Set(indicator, "_loadingProgress", SceneParts.UI("Progress", loading, 400, 40).AddComponent<Image>());
		SceneParts.Set(indicator, "_dismissButton", MenuButton("Dismiss", root, 900, 40, indicator, "Dismiss", "UI_CLOSE"));
	}

	public static void Scene_LoadScreen()
	{
		GameObject canvas = SceneParts.UI("Canvas", null, 640, 360);
		canvas.AddComponent<Canvas>();
		SceneParts.Label("Loading", canvas, "UI_LOADING");
	}

	/// <summary>A button at x, y wired to target.method, with a label showing key.</summary>
	static GameObject MenuButton(string name, GameObject parent, float x, float y, Object target, string method, string key, object argument = null)
	{
		// UI places the object, Button adds an Image, a Button and the listener, and Label copies
		// the button's position. The GameObject is returned, so fields such as _dismissButton or
		// bundleBanner get an object, not the Button component.
		GameObject button = SceneParts.Button(SceneParts.UI(name, parent, x, y), target, method, argument).gameObject;
		SceneParts.Label("Label", button, key);
		return button;
	}

	/// <summary>One row of the episode list (UIEpisode).</summary>
	static GameObject EpisodePrefab()
	{
		// Every child of the row is created at (0, 0), so the row's layout is not set here.
		GameObject row = Host.CreatePrefab("Episode");
		UIEpisode episode = row.AddComponent<UIEpisode>();
		SceneParts.Set(episode, "_episodeTitle", SceneParts.Label("Title", row, ""));
		SceneParts.Set(episode, "_price", SceneParts.UI("Price", row).AddComponent<Text>());
		SceneParts.Set(episode, "_poster", SceneParts.UI("Poster", row).AddComponent<Image>());
		SceneParts.Set(episode, "_downloadButton", MenuButton("Download", row, 0, 0, episode, "Download", "UI_DOWNLOAD"));
		SceneParts.Set(episode, "_playButton", MenuButton("Play", row, 0, 0, episode, "Play", "UI_PLAY"));
		SceneParts.Set(episode, "_buyButton", MenuButton("Buy", row, 0, 0, episode, "Buy", "UI_BUY"));
		SceneParts.Set(episode, "_previewButton", MenuButton("Preview", row, 0, 0, episode, "PlayPreviewVideo", "UI_PREVIEW"));
		// The collectables button is not stored in any field; only its listener reaches the
		// episode.
		MenuButton("Collectables", row, 0, 0, episode, "OpenCollectables", "UI_COLLECTABLES");
		return row;
	}

	/// <summary>One profile slot (UIProfile): the slot itself selects, add creates, reset deletes.</summary>
	static GameObject ProfilePrefab()
	{
		GameObject slot = Host.CreatePrefab("Profile");
		UIProfile profile = slot.AddComponent<UIProfile>();
		// The slot must become a button before the next line, because Button adds the Image that
		// GetComponent fetches. Without this call _background would get null.
		SceneParts.Button(slot, profile, "Select");
		SceneParts.Set(profile, "_background", slot.GetComponent<Image>());
		SceneParts.Set(profile, "_label", SceneParts.UI("Label", slot).AddComponent<Text>());
		// The add button calls Select, the same method as the slot itself. Both the add and reset
		// buttons sit at the slot's position.
		SceneParts.Set(profile, "_addButton", SceneParts.Button("Add", slot, profile, "Select").gameObject);
		SceneParts.Set(profile, "_resetButton", SceneParts.Button("Reset", slot, profile, "Delete").gameObject);
		// Colours for the slot states: a light green (0.4, 0.8, 0.4) for selected, white for
		// inactive, grey for empty.
		SceneParts.Set(profile, "_buttonColorSelected", new Color(0.4f, 0.8f, 0.4f, 1f));
		SceneParts.Set(profile, "_buttonColorInactive", Color.white);
		SceneParts.Set(profile, "_buttonColorEmpty", Color.gray);
		return slot;
	}
}
