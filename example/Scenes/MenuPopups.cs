// The menu's popup prefabs, registered under Resources "Popups/<name>" for UIPopupManager.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Builds and registers every popup the menu and the episode's pause menu open.</summary>
	internal static void RegisterMenuPopups()
	{
		// Popup returns the prefab object and hands out its script through the out parameter. The
		// options and audio popups share the same toggle block.
		GameObject go = Popup<UIOptionsPopup>("OptionsPopup", "UI_OPTIONS", out UIOptionsPopup options);
		AudioToggles(go, options);
		MenuButton("LanguageButton", go, 640, 360, options, "NextLanguage", "UI_LANGUAGE");
		MenuButton("CreditsButton", go, 640, 300, options, "OpenCredits", "UI_CREDITS");
		MenuButton("ParentsButton", go, 640, 240, options, "OpenParentOptions", "UI_PARENTS");
		// The field gets the button's GameObject, which MenuButton returns.
		SceneParts.Set(options, "_restorePurchasesButton", MenuButton("RestorePurchasesButton", go, 640, 180, options, "RestorePurchases", "UI_RESTORE_PURCHASES"));

		go = Popup<UIOptionsPopup>("AudioPopup", "UI_AUDIO", out UIOptionsPopup audio);
		AudioToggles(go, audio);
		// The audio popup reuses UIOptionsPopup, so it fills the same field, here with a bare UI
		// object that has no Button, and the popup shows no restore control.
		SceneParts.Set(audio, "_restorePurchasesButton", SceneParts.UI("RestorePurchasesButton", go));

		go = Popup<UILanguagePopup>("LanguagePopup", "UI_LANGUAGE", out UILanguagePopup language);
		SceneParts.Set(language, "currentLanguageDisplay", SceneParts.Label("Language", go, ""));
		MenuButton("PreviousButton", go, 440, 360, language, "PreviousLanguage", "UI_PREVIOUS");
		MenuButton("NextButton", go, 840, 360, language, "NextLanguage", "UI_NEXT");
		MenuButton("ConfirmButton", go, 640, 240, language, "OnConfirmLanguageChange", "UI_CONFIRM");

		go = Popup<UICreditsPopup>("CreditsPopup", "UI_CREDITS_TEXT", out UICreditsPopup credits);

		go = Popup<UIParentPopup>("ParentOptionsPopup", "UI_PARENTS", out UIParentPopup parents);
		MenuButton("RemoveEpisodesButton", go, 640, 360, parents, "OpenEpisodesPopup", "UI_REMOVE_EPISODES");
		MenuButton("SupportButton", go, 640, 300, parents, "OpenCustomerServicePopup", "UI_SUPPORT");

		go = Popup<UIEpisodePopup>("RemoveEpisodesPopup", "UI_REMOVE_EPISODES", out UIEpisodePopup remove);
		// The template row has an Image, a Button and an empty label but no listener, so nothing
		// is wired to its click here.
		GameObject removeButton = Host.CreatePrefab("RemoveButton");
		removeButton.AddComponent<Image>();
		removeButton.AddComponent<Button>();
		SceneParts.Label("Label", removeButton, "");
		SceneParts.Set(remove, "removeButtonTemplate", removeButton);
		SceneParts.Set(remove, "buttonList", SceneParts.UI("List", go, 640, 360));

		// These three have no script of their own: only the base popup, its title text and the
		// close button.
		Popup<UIPopup>("SupportANLegalPopup", "UI_SUPPORT_TEXT", out UIPopup support);
		Popup<UIPopup>("MoreGamesPopup", "UI_MORE_GAMES_TEXT", out UIPopup moreGames);
		Popup<UIPopup>("CollectablePopup", "UI_COLLECTABLE", out UIPopup collectable);

		go = Popup<UICollectablesPopup>("CollectablesPopup", "UI_COLLECTABLES", out UICollectablesPopup collectables);
		// Both buttons call ShowCollectable and differ only in the string argument passed to it.
		MenuButton("Collectable1", go, 540, 360, collectables, "ShowCollectable", "UI_COLLECTABLE", "COLLECTABLE_1");
		MenuButton("Collectable2", go, 740, 360, collectables, "ShowCollectable", "UI_COLLECTABLE", "COLLECTABLE_2");

		// The question key becomes the title label's key; Yes and No are added under it.
		ConfirmationPopup("ExitAppPopup", "UI_EXIT_QUESTION");
		ConfirmationPopup("ResetAccountPopup", "UI_RESET_PROFILE_QUESTION");

		go = Popup<UIPausePopup>("PausePopup", "UI_PAUSE", out UIPausePopup pause);
		MenuButton("AudioButton", go, 640, 360, pause, "OpenAudioSettings", "UI_AUDIO");
		MenuButton("MenuButton", go, 640, 300, pause, "GoToMenu", "UI_MENU");

		go = Popup<UIBuyPopup>("BuyPopup", "UI_BUY", out UIBuyPopup buy);
		MenuButton("ConfirmButton", go, 640, 240, buy, "ConfirmParentalCheckAnswer", "UI_CONFIRM");

		go = Popup<UIParentalGatePopup>("ProceedToStorePopup", "UI_PARENTAL_GATE", out UIParentalGatePopup gate);
		// Popup skips the close button for this type, so the gate's own close button is added at
		// the end and calls Fail.
		gate.QuestionNumberText = SceneParts.UI("Question", go, 640, 520).AddComponent<Text>();
		gate.NumberTexts = new List<Text>();
		for (int i = 1; i <= 4; i++)
		{
			// Digit displays for i = 1 to 4 sit at x 540, 600, 660 and 720.
			gate.NumberTexts.Add(SceneParts.UI("Digit" + i, go, 480 + 60 * i, 460).AddComponent<Text>());
		}
		for (int i = 0; i < 10; i++)
		{
			// Ten keys at x 370 to 910 in steps of 60, each passing its digit i to OnButton.
			SceneParts.Button(SceneParts.UI("Button" + i, go, 370 + 60 * i, 360), gate, "OnButton", i);
		}
		// Closing the gate is failing it.
		SceneParts.Button(SceneParts.UI("CloseButton", go, 1000, 600), gate, "Fail");

		// Laid out in screen units above; a popup opens at the centre of the screen.
		foreach (GameObject popup in _popupPrefabs)
		{
			// Only direct children are enumerated. Deeper objects, such as button labels, move
			// with their parents.
			foreach (Transform child in popup.transform)
			{
				// For example, a close button placed at (1000, 600) ends up 360 right of and 240
				// above the popup's own origin.
				child.localPosition -= new Vector3(640, 360, 0);
			}
		}
		// Without clearing, a second call would shift the earlier popups' children by (640, 360)
		// again.
		_popupPrefabs.Clear();
	}

	/// <summary>
	/// Filled by Popup and emptied at the end of RegisterMenuPopups, so between calls it holds
	/// nothing.
	/// </summary>
	static readonly List<GameObject> _popupPrefabs = new List<GameObject>();

	/// <summary>A popup prefab: its script, a title label and a close button, registered as Popups/name.</summary>
	static GameObject Popup<T>(string name, string titleKey, out T popup) where T : UIPopup
	{
		GameObject go = Host.CreatePrefab(name);
		popup = go.AddComponent<T>();
		SceneParts.Label("Title", go, titleKey).transform.position = new Vector3(640, 600, 0);
		// The check compares exact types, so a subclass of UIParentalGatePopup would still get a
		// Close button.
		if (typeof(T) != typeof(UIParentalGatePopup))
		{
			SceneParts.Button(SceneParts.UI("CloseButton", go, 1000, 600), popup, "Close");
		}
		Host.RegisterPrefab("Popups/" + name, go);
		_popupPrefabs.Add(go);
		return go;
	}

	static void ConfirmationPopup(string name, string questionKey)
	{
		GameObject go = Popup<UIConfirmationPopup>(name, questionKey, out UIConfirmationPopup confirmation);
		// Yes and No sit side by side at x 540 and 740, below the question.
		MenuButton("AcceptButton", go, 540, 300, confirmation, "Accept", "GENERIC_YES");
		MenuButton("DeclineButton", go, 740, 300, confirmation, "Decline", "GENERIC_NO");
	}

	/// <summary>The music and voice toggles with their on/off icons.</summary>
	static void AudioToggles(GameObject go, UIOptionsPopup options)
	{
		// These toggles get no Image, unlike EditorToggle's, and their listeners pass no argument.
		// Each toggle's On and Off children are placed at the toggle's own position.
		options.muteMusicToggle = SceneParts.UI("MusicToggle", go, 540, 460).AddComponent<Toggle>();
		options.muteMusicToggle.onValueChanged.AddPersistentListener(options, "OnMuteMusicValueChanged");
		options.musicOn = SceneParts.UI("On", options.muteMusicToggle.gameObject, 540, 460);
		options.musicOff = SceneParts.UI("Off", options.muteMusicToggle.gameObject, 540, 460);
		options.muteVoiceToggle = SceneParts.UI("VoiceToggle", go, 740, 460).AddComponent<Toggle>();
		options.muteVoiceToggle.onValueChanged.AddPersistentListener(options, "OnMuteVoiceValueChanged");
		options.voiceOn = SceneParts.UI("On", options.muteVoiceToggle.gameObject, 740, 460);
		options.voiceOff = SceneParts.UI("Off", options.muteVoiceToggle.gameObject, 740, 460);
	}
}
