/*
 * Tests the game's utility code through the command layer and directly: they load the Utilities
 * scene, invoke scripts with `call`, and check the results through logged lines, captured console
 * output, camera rects, object activity and the loaded level. The "engine" collection keeps xUnit
 * from running these tests in parallel with others sharing the engine.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using UnityEngine;
using Xunit;

/// <summary>The utility scripts, run from the Utilities scene and by `call`.</summary>
[Collection("engine")]
public class UtilitiesTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the engine is started before every one.
	/// </summary>
	public UtilitiesTests()
	{
		TestEnv.Start();
	}

	/// <summary>
	/// The values are distinct bits, so they can be combined and tested as masks.
	/// </summary>
	[System.Flags]
	enum Door { None = 0, Open = 1, Locked = 2, Painted = 4 }

	[Fact]
	public void UtilitiesDoWhatTheySay()
	{
		var logged = new List<string>();
		// Each line is recorded with its type as a prefix; the assertions further down use this to
		// see messages that TestEnv.Logs leaves out.
		Debug.logCallback = (message, stack, type) => logged.Add(type + " " + message);
		TestEnv.Load("Utilities");
		Assert.True(TestEnv.Logged("Log: This is a test"));
		Commands.Run("call Lorrorio.Social.RateMyApp ShowUI", "call Lorrorio.Social.Twitter Tweet \"a b&c\" http://x y en",
			"call Splash/VideoSplashScreen PlaySplashScreen", "call SliderLabel/ShowSliderValue UpdateLabel 0.756");
		Assert.True(TestEnv.Logged("OpenURL: market://details?id=com.lorrorio.game"));
		// The tweet text "a b&c" is form-encoded to "a+b%26c", and the URL argument is
		// percent-encoded.
		Assert.True(TestEnv.Logged("OpenURL: http://twitter.com/intent/tweet?text=a+b%26c&lang=en&url=http%3A%2F%2Fx&related=y"));
		Assert.True(TestEnv.Logged("PlayFullScreenMovie: Splash.mp4"));
		// The slider value 0.756 becomes 75.6 percent, which is shown rounded as "76%".
		Assert.Contains("text=\"76%\"", Commands.Show("SliderLabel"));
		// Console output is redirected so the value printed by `call` can be read, then restored
		// before asserting.
		System.IO.TextWriter stdout = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		// 6 is binary 110; clearing bit 2 leaves 4.
		Commands.Run("call Debug LogWarning hello", "call FlagsHelper Unset 6 2");
		System.Console.SetOut(stdout);
		Assert.True(TestEnv.Logged("Warning: hello"));
		Assert.Contains("flags = 4", output.ToString());

		Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), Commands.Get("Cameras/Camera2").GetComponent<Camera>().rect);
		Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), Commands.Get("Cameras/Camera3").GetComponent<Camera>().rect);
		Assert.False(Commands.Get("Cameras/Camera4").activeSelf);

		// Each press of Space toggles whether the obstacle base is active.
		Commands.Run("key Space");
		Assert.False(Commands.Get("Obstacle/Base").activeSelf);
		Commands.Run("key Space");
		Assert.True(Commands.Get("Obstacle/Base").activeSelf);

		bool ran = false;
		// The action is queued and does not run until the host advances a frame.
		SingletonBehaviour<CoroutineHelper>.Instance.ExecuteActionNextFrame(() => ran = true);
		Assert.False(ran);
		Host.Frame();
		Assert.True(ran);

		// Calls compiled here would be dropped (the LOGGING_* symbols are the game's): call them as the game does.
		typeof(Debug).GetMethod("LogWarning").Invoke(null, new object[] { "careful", null });
		typeof(Debug).GetMethod("LogDebug").Invoke(null, new object[] { "zq-trace", null });
		Assert.Contains("Warning careful", logged);
		Assert.Contains("Log zq-trace", logged);
		// LogDebug reaches the callback but must not appear in TestEnv.Logs.
		Assert.DoesNotContain(TestEnv.Logs, line => line.Contains("zq-trace"));

		// One frame after the click, the menu level is loaded and Indestructible still exists.
		Commands.Run("click GoToMenu", "frames 1");
		Assert.NotNull(Host.Find("Indestructible"));
		Assert.False(Host.Find("GoToMenu").activeSelf);
		Assert.Equal("PuzzleProtosMenu", Application.loadedLevelName);
		Debug.logCallback = null;
	}

	[Fact]
	public void ClampChecksMaxLastAndCallsBackOnChange()
	{
		int value = 4, calls = 0;
		Assert.True(CoreValidator.Clamp(ref value, 15, 0, 10, () => calls++));
		Assert.Equal(10, value);
		// The value is already 10, so clamping 15 again changes nothing: it returns false and the
		// callback is not called.
		Assert.False(CoreValidator.Clamp(ref value, 15, 0, 10, () => calls++));
		Assert.Equal(1, calls);
		// With min 8 and max 5, the max is checked last, so -3 ends up as 5.
		Assert.True(CoreValidator.Clamp(ref value, -3, 8, 5));
		Assert.Equal(5, value);
		value = 15;
		Assert.True(CoreValidator.Clamp(ref value, 15, 0, 10, null, true));
		Assert.Equal(10, value);
	}

	[Fact]
	public void FlagsSetUnsetAndOverlap()
	{
		Door door = Door.Open;
		FlagsHelper.Set(ref door, Door.Locked);
		Assert.Equal(Door.Open | Door.Locked, door);
		// This returns true because Locked is set, even though Painted is not.
		Assert.True(FlagsHelper.IsSet(door, Door.Locked | Door.Painted));
		FlagsHelper.Unset(ref door, Door.Open);
		Assert.Equal(Door.Locked, door);
		Assert.False(FlagsHelper.IsSet(door, Door.Painted));
		int bits = 2;
		FlagsHelper.Set(ref bits, 4);
		Assert.Equal(6, bits);
		Assert.True(FlagsHelper.IsSet(bits, 4));
		FlagsHelper.Unset(ref bits, 2);
		Assert.Equal(4, bits);
	}
}
