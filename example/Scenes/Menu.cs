// The main menu: Scene_Menu with its managers, episode list, profiles, banner and connection indicator; Scene_LoadScreen.
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static void Scene_Menu()
	{
		new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
		new GameObject("AudioManager").AddComponent<AudioManager>();
		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		new GameObject("SceneManager").AddComponent<SceneManager>();
		new GameObject("Updater").AddComponent<Updater>();
		new GameObject("IAPManager").AddComponent<IAPManager>();
		new GameObject("EpisodeManager").AddComponent<EpisodeManager>();
		new GameObject("AssetManager").AddComponent<AssetManager>();
		RegisterMenuPopups();

		GameObject canvas = Pz.UI("Canvas", null, 640, 360);
		canvas.AddComponent<Canvas>();

		GameObject menu = Pz.UI("MainMenu", canvas, 640, 360);
		UIMainMenu mainMenu = menu.AddComponent<UIMainMenu>();
		Pz.Label("Title", menu, "UI_MENU_TITLE").transform.position = new Vector3(640, 680, 0);
		MenuButton("OptionsButton", menu, 1220, 680, mainMenu, "OpenOptions", "UI_OPTIONS");
		MenuButton("MoreGamesButton", menu, 1220, 620, mainMenu, "OpenMoreGames", "UI_MORE_GAMES");
		MenuButton("ResetSavesButton", menu, 1220, 560, mainMenu, "ResetSaves", "UI_RESET_SAVES");

		GameObject episodesObject = Pz.UI("Episodes", menu, 640, 400);
		UIEpisodes episodes = episodesObject.AddComponent<UIEpisodes>();
		Pz.Set(episodes, "_episodesList", Pz.UI("List", episodesObject, 640, 400));
		Pz.Set(episodes, "_episodePrefab", EpisodePrefab());
		MenuButton("BuyAllButton", episodesObject, 640, 200, episodes, "BuyAll", "UI_BUY_ALL");
		Pz.Set(mainMenu, "_episodes", episodes);

		GameObject profilesObject = Pz.UI("Profiles", menu, 100, 400);
		UIProfiles profiles = profilesObject.AddComponent<UIProfiles>();
		Pz.Set(profiles, "_profilesList", Pz.UI("List", profilesObject, 100, 400));
		Pz.Set(profiles, "_profilePrefab", ProfilePrefab());
		Animator profilesAnimator = profilesObject.AddComponent<Animator>();
		profilesAnimator.AddState("Shown");
		profilesAnimator.AddState("Hidden");
		profilesAnimator.AddTransition("Shown", "Toggle", "Hidden");
		profilesAnimator.AddTransition("Hidden", "Toggle", "Shown");
		Pz.Set(profiles, "_profilesAnimator", profilesAnimator);
		MenuButton("ProfilesButton", menu, 100, 680, profiles, "ToggleProfiles", "UI_PROFILES");
		Pz.Set(mainMenu, "_profiles", profilesObject);

		GameObject bannerObject = Pz.UI("Banner", menu, 640, 80);
		UIBanner banner = bannerObject.AddComponent<UIBanner>();
		banner.fallbackBanner = Pz.Label("Fallback", bannerObject, "UI_BANNER_FALLBACK").gameObject;
		banner.bundleBanner = MenuButton("Bundle", bannerObject, 640, 80, banner, "OnBannerClicked", "UI_BANNER_BUNDLE");
		banner.bundlePrice = Pz.UI("Price", banner.bundleBanner, 700, 80).AddComponent<Text>();

		GameObject popups = Pz.UI("Popups", canvas, 640, 360);
		UIPopupManager popupManager = popups.AddComponent<UIPopupManager>();
		GameObject background = Pz.UI("Background", popups, 640, 360);
		background.AddComponent<Image>();
		background.SetActive(false);
		Pz.Set(popupManager, "_background", background);
		MenuButton("LanguageButton", menu, 1220, 500, popupManager, "OpenPopup", "UI_LANGUAGE", "LanguagePopup");

		GameObject indicatorObject = Pz.UI("ConnectionIndicator", canvas, 640, 40);
		UIConnectionIndicator indicator = indicatorObject.AddComponent<UIConnectionIndicator>();
		GameObject root = Pz.UI("Root", indicatorObject, 640, 40);
		GameObject loading = Pz.UI("Loading", root, 400, 40);
		Pz.Set(indicator, "_root", root);
		Pz.Set(indicator, "_connectionText", Pz.Label("Text", root, ""));
		Pz.Set(indicator, "_loadingIndicator", loading);
		Pz.Set(indicator, "_loadingProgress", Pz.UI("Progress", loading, 400, 40).AddComponent<Image>());
		Pz.Set(indicator, "_dismissButton", MenuButton("Dismiss", root, 900, 40, indicator, "Dismiss", "UI_CLOSE"));
	}

	public static void Scene_LoadScreen()
	{
		GameObject canvas = Pz.UI("Canvas", null, 640, 360);
		canvas.AddComponent<Canvas>();
		Pz.Label("Loading", canvas, "UI_LOADING");
	}

	/// <summary>A button at x, y wired to target.method, with a label showing key.</summary>
	static GameObject MenuButton(string name, GameObject parent, float x, float y, Object target, string method, string key, object argument = null)
	{
		GameObject button = Pz.Button(Pz.UI(name, parent, x, y), target, method, argument).gameObject;
		Pz.Label("Label", button, key);
		return button;
	}

	/// <summary>One row of the episode list (UIEpisode).</summary>
	static GameObject EpisodePrefab()
	{
		GameObject row = Host.CreatePrefab("Episode");
		UIEpisode episode = row.AddComponent<UIEpisode>();
		Pz.Set(episode, "_episodeTitle", Pz.Label("Title", row, ""));
		Pz.Set(episode, "_price", Pz.UI("Price", row).AddComponent<Text>());
		Pz.Set(episode, "_poster", Pz.UI("Poster", row).AddComponent<Image>());
		Pz.Set(episode, "_downloadButton", MenuButton("Download", row, 0, 0, episode, "Download", "UI_DOWNLOAD"));
		Pz.Set(episode, "_playButton", MenuButton("Play", row, 0, 0, episode, "Play", "UI_PLAY"));
		Pz.Set(episode, "_buyButton", MenuButton("Buy", row, 0, 0, episode, "Buy", "UI_BUY"));
		Pz.Set(episode, "_previewButton", MenuButton("Preview", row, 0, 0, episode, "PlayPreviewVideo", "UI_PREVIEW"));
		MenuButton("Collectables", row, 0, 0, episode, "OpenCollectables", "UI_COLLECTABLES");
		return row;
	}

	/// <summary>One profile slot (UIProfile): the slot itself selects, add creates, reset deletes.</summary>
	static GameObject ProfilePrefab()
	{
		GameObject slot = Host.CreatePrefab("Profile");
		UIProfile profile = slot.AddComponent<UIProfile>();
		Pz.Button(slot, profile, "Select");
		Pz.Set(profile, "_background", slot.GetComponent<Image>());
		Pz.Set(profile, "_label", Pz.UI("Label", slot).AddComponent<Text>());
		Pz.Set(profile, "_addButton", Pz.Button("Add", slot, profile, "Select").gameObject);
		Pz.Set(profile, "_resetButton", Pz.Button("Reset", slot, profile, "Delete").gameObject);
		Pz.Set(profile, "_buttonColorSelected", new Color(0.4f, 0.8f, 0.4f, 1f));
		Pz.Set(profile, "_buttonColorInactive", Color.white);
		Pz.Set(profile, "_buttonColorEmpty", Color.gray);
		return slot;
	}
}
