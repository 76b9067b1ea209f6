/*
 * Plays the Scene_Menu popups: options, language, profile slots, save reset and the popup stack
 * that Escape walks down. Restart resets the host and loads the menu again, which shows which
 * settings persist. SlotState packs a slot's label, colour and visible buttons into one string so
 * that one assertion covers all three.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class PopupTests
{
	const string Options = Menu.Popups + "OptionsPopup(Clone)";

	public PopupTests()
	{
		TestEnv.Start();
	}

	static GameObject Slot(int id)
	{
		// Slot ids start at 1, so slot n is child n − 1 of the list.
		return Host.Find("Canvas/MainMenu/Profiles/List").transform.GetChild(id - 1).gameObject;
	}

	static string SlotState(int id)
	{
		GameObject slot = Slot(id);
		string buttons = string.Concat(new[] { "Add", "Reset" }.Where(b => slot.transform.Find(b).gameObject.activeSelf));
		// The string has the form "label|colour|buttons", where buttons is "Add", "Reset", both
		// run together, or empty. The colour uses Color.ToString.
		return string.Format("{0}|{1}|{2}", slot.transform.Find("Label").GetComponent<Text>().text, slot.GetComponent<Image>().color, buttons);
	}

	static void Restart()
	{
		Host.Reset();
		Commands.RegisterScenes();
		TestEnv.Load("Scene_Menu", 20);
	}

	[Fact]
	public void OptionsLanguagesProfilesAndThePopupStackWorkFromTheMenu()
	{
		TestEnv.Load("Scene_Menu", 20);
		// Turning music off swaps the toggle's On and Off children. The language button switches
		// the menu to French at once.
		Commands.Run("click Canvas/MainMenu/OptionsButton", "click " + Options + "/MusicToggle");
		Assert.False(SingletonBehaviour<AudioManager>.Instance.IsMusicOn());
		Assert.True(Host.Find(Options + "/MusicToggle/Off").activeSelf);
		Assert.False(Host.Find(Options + "/MusicToggle/On").activeSelf);
		Commands.Run("click " + Options + "/LanguageButton");
		Assert.Equal("Épisodes", Menu.Text("Canvas/MainMenu/Title"));
		Commands.Run("click " + Options + "/CloseButton");
		// The settings line is logged when the popup closes, and it holds the French culture.
		Assert.True(TestEnv.Logged("Settings {Music=False, Voice=True, Language=fr-FR}"));

		Restart();
		Commands.Run("click Canvas/MainMenu/OptionsButton");
		// After the restart, music is still off.
		Assert.False(Host.Find(Options + "/MusicToggle").GetComponent<Toggle>().isOn);
		Assert.True(Host.Find(Options + "/MusicToggle/Off").activeSelf);
		// Escape closes the options popup. Confirming a different language goes through
		// Scene_LoadScreen and lands in Spanish, which also survives a restart.
		Commands.Run("key Escape", "click Canvas/MainMenu/LanguageButton", "click " + Menu.Popups + "LanguagePopup(Clone)/NextButton",
			"click " + Menu.Popups + "LanguagePopup(Clone)/ConfirmButton");
		Assert.Equal("Scene_LoadScreen", Application.loadedLevelName);
		Commands.Run("frames 20");
		Assert.Equal("Episodios", Menu.Text("Canvas/MainMenu/Title"));
		Restart();
		Assert.Equal("Episodios", Menu.Text("Canvas/MainMenu/Title"));

		// Selecting slots 2 and then 3 makes 3 current. Declining the reset keeps profile 2.
		Commands.Click(Slot(2));
		Commands.Click(Slot(3));
		Assert.Equal(3, SingletonBehaviour<ProfileManager>.Instance.currentProfileId);
		Commands.Click(Slot(2).transform.Find("Reset").gameObject);
		Commands.Run("click " + Menu.Popups + "ResetAccountPopup(Clone)/DeclineButton");
		Assert.True(SingletonBehaviour<ProfileManager>.Instance.ProfileExists(2));

		Commands.Run("click Canvas/MainMenu/ResetSavesButton");
		TestEnv.Load("Scene_Menu", 20);
		// After the reset every slot is empty, and the labels are still Spanish.
		Assert.All(new[] { 1, 2, 3 }, id => Assert.StartsWith("Nuevo perfil|", SlotState(id)));

		// Opening Support covers the Options popup and hides it. Two Escapes bring Options back.
		// Two more close it and bring up ExitAppPopup, whose Accept asks the host to quit.
		Commands.Run("click Canvas/MainMenu/OptionsButton", "click " + Options + "/ParentsButton", "click " + Menu.Popups + "ParentOptionsPopup(Clone)/SupportButton");
		Assert.False(Host.Find(Options).activeSelf);
		Commands.Run("key Escape", "key Escape");
		Assert.True(Host.Find(Options).activeSelf);
		Commands.Run("key Escape", "key Escape");
		Assert.Null(Host.Find(Options));
		Commands.Run("click " + Menu.Popups + "ExitAppPopup(Clone)/AcceptButton");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void TheStackHidesThePopupBelowUnlessAlwaysVisibleAndShowsItAgain()
	{
		TestEnv.Load("Scene_Menu", 1);
		UIPopupManager popups = SingletonBehaviour<UIPopupManager>.Instance;
		// Opening a second popup hides the first. After ClosePopup and one frame, the first is
		// shown again and the second is destroyed.
		popups.OpenPopup("CreditsPopup");
		popups.OpenPopup("MoreGamesPopup");
		GameObject credits = Host.Find(Menu.Popups + "CreditsPopup(Clone)");
		Assert.False(credits.activeSelf);
		popups.ClosePopup();
		Host.Frame();
		Assert.True(credits.activeSelf);
		Assert.Null(Host.Find(Menu.Popups + "MoreGamesPopup(Clone)"));

		// With alwaysVisible set, the popup below stays shown. Closing both popups hides the
		// shared background.
		credits.GetComponent<UIPopup>().alwaysVisible = true;
		popups.OpenPopup("MoreGamesPopup");
		Assert.True(credits.activeSelf);
		popups.ClosePopup();
		popups.ClosePopup();
		Assert.False(Host.Find("Canvas/Popups/Background").activeSelf);
	}

	[Fact]
	public void TheLanguagePopupWrapsBothWays()
	{
		TestEnv.Load("Scene_Menu", 1);
		string language = Menu.Popups + "LanguagePopup(Clone)/";
		Commands.Run("click Canvas/MainMenu/LanguageButton");
		// The list starts on English. Previous wraps to Español and Next comes back.
		Assert.Equal("English", Menu.Text(language + "Language"));
		Commands.Run("click " + language + "PreviousButton");
		Assert.Equal("Español", Menu.Text(language + "Language"));
		Commands.Run("click " + language + "NextButton");
		Assert.Equal("English", Menu.Text(language + "Language"));
		// Confirming the language already in use keeps Scene_Menu loaded. Changing language, by
		// contrast, loads Scene_LoadScreen.
		Commands.Run("click " + language + "ConfirmButton");
		Assert.Equal("Scene_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ProfileSlotsShowEmptyFilledAndCurrent()
	{
		TestEnv.Load("Scene_Menu", 1);
		// Switching to 2 and then to 1 creates profile 2 and leaves 1 current.
		SingletonBehaviour<ProfileManager>.Instance.SwitchProfile(2);
		SingletonBehaviour<ProfileManager>.Instance.SwitchProfile(1);

		// The current slot is green with no buttons. Another saved profile is white with Reset,
		// and an unused slot is gray with Add.
		Assert.Equal("Profile 1|" + new Color(0.4f, 0.8f, 0.4f, 1f) + "|", SlotState(1));
		Assert.Equal("Profile 2|" + Color.white + "|Reset", SlotState(2));
		Assert.Equal("New profile|" + Color.gray + "|Add", SlotState(3));
	}
}
