/*
 * Checks the racing game in parts. Scene tests load RG_Main, advance time with wait and drive
 * collisions and pickups through touch commands, which call the named callback directly. Segment
 * joins are read from the engine's private list through reflection. The selector test builds its
 * model, world and selector by hand, runs one frame so they start, then calls Next directly. The
 * parser is fed the repository's JSON file, and the obstacle bounding box is tested on bare
 * colliders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("engine")]
public class RacingTests
{
	public RacingTests()
	{
		TestEnv.Start();
	}

	[Fact]
	public void RaceCollectsCoinsPaysForObstaclesAndEndsAfterTheOutro()
	{
		Host.LoadScene("RG_Main");
		Commands.Run("wait 5");
		Assert.Contains("text=\"0/100\"", Commands.Show("Canvas/HUD"));
		RacingGameModel model = RacingGameModel.Instance;
		Car car = Host.Find("PlayerRoot/Car").GetComponent<Car>();
		string elements = "TrackSegment/StraightSegment(Clone)/TrackElementsRoot/";
		float speed = car.CurrentSpeed;
		Commands.Run("touch " + elements + "ShortObstacle(Clone)/Collider OnCollisionEnter PlayerRoot/Car/ColliderLeft");
		// The hit removes a SpeedLossOnCollision share, then one frame of acceleration is added
		// back: e.g. speed 20, loss 0.5, acceleration 10 and 1/60 s give 10 + 0.167 = 10.167,
		// compared to three places.
		Assert.Equal(speed * (1 - model.SpeedLossOnCollision) + car.Acceleration * Host.FrameTime, car.CurrentSpeed, 3);
		// The hit spawns particles on the obstacle and removes its Base child.
		Assert.Contains("ObstacleParticles(Clone)", Commands.Show(elements + "ShortObstacle(Clone)"));
		Assert.DoesNotContain("Base", Commands.Show(elements + "ShortObstacle(Clone)"));
		Commands.Run("touch " + elements + "ShortObstacle(Clone)/Collider OnCollisionEnter PlayerRoot/Car/ColliderLeft");
		// A second touch on the same obstacle brings its particle system to 2 particles.
		Assert.Equal(2, Commands.Get(elements + "ShortObstacle(Clone)/ObstacleParticles(Clone)").GetComponent<ParticleSystem>().particleCount);

		// A coin, then a second obstacle within the grace period: it costs neither speed nor coins.
		speed = car.CurrentSpeed;
		Commands.Run("touch PlayerRoot/Car OnTriggerEnter " + elements + "Pickups(Clone)/Holder/Coin1",
			"touch " + elements + "DoubleLaneObstacle(Clone)/Collider OnCollisionEnter PlayerRoot/Car/ColliderLeft");
		Assert.True(car.CurrentSpeed > speed);
		Assert.Contains("text=\"10/100\"", Commands.Show("Canvas/HUD"));
		Assert.Equal(Color.yellow, Host.Find("Canvas/HUD/Meter/Slot1").GetComponent<Image>().color);

		// After 30 s the race and outro are over: the engine is paused on outro_2, the end score
		// shows the 10 coins, the HUD is hidden, and fewer segments remain than were seen.
		Commands.Run("wait 30");
		Assert.True(Object.FindObjectOfType<RacingGameEngine>().Paused);
		Assert.Equal("outro_2", model.CurrentSegmentData.ID);
		Assert.Equal("10", Host.Find("Canvas/EndGame/Score").GetComponent<Text>().text);
		Assert.True(Host.Find("Canvas/EndGame/Score").activeInHierarchy);
		Assert.False(Host.Find("Canvas/HUD").activeSelf);
		Assert.True(Host.Find("TrackSegment").transform.childCount < model.SegmentsSeen);
	}

	[Fact]
	public void EachSegmentStartsWhereTheLastOneEnds()
	{
		Host.LoadScene("RG_Main");
		// If the private field is renamed, GetField returns null and the GetValue call below
		// throws.
		FieldInfo active = typeof(RacingGameEngine).GetField("_activeTrackSegments", BindingFlags.NonPublic | BindingFlags.Instance);
		bool curves = false;
		for (int second = 0; second < 12; second++)
		{
			Commands.Run("wait 1");
			List<TrackSegment> segments = (List<TrackSegment>)active.GetValue(Object.FindObjectOfType<RacingGameEngine>());
			for (int i = 1; i < segments.Count; i++)
			{
				// Each segment's start p0 must be within 0.01 of the previous end p2; curves
				// records that at least one turning segment was checked.
				Assert.True(Vector3.Distance(segments[i - 1].GetCurve(true).p2, segments[i].GetCurve(true).p0) < 0.01f);
				curves |= segments[i].SegmentAngle != 0;
			}
		}
		Assert.True(curves);
	}

	[Fact]
	public void SelectorPlaysIntroTutorialGameplayWithTransitionsThenOutro()
	{
		RacingGameModel model = new GameObject("Model").AddComponent<RacingGameModel>();
		model.IntroSegmentIds = new[] { "intro_1" };
		model.TutorialSegmentIds = new[] { "tutorial_1", "tutorial_2" };
		model.OutroSegmentIds = new[] { "outro_1", "outro_2" };
		model.GameDurationInSeconds = 1;
		model.GameSegmentsBetweenTransitions = 2;
		// The private flag forces the tutorial segments to be played.
		typeof(RacingGameModel).GetField("_forceTutorial", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model, true);
		new GameObject("World").AddComponent<World>().UpdateWorldRotation(90);
		TrackSegmentSelector selector = new GameObject("Selector").AddComponent<TrackSegmentSelector>();
		int completed = 0;
		selector.OnComplete += () => completed++;
		// One frame lets the new components start before play time is tracked.
		Host.Frame();
		model.StartMonitoringGameplayTime();

		List<SegmentData> track = Enumerable.Range(0, 12).Select(i => selector.Next()).ToList();
		Assert.Equal(new[] { "intro_1", "tutorial_1", "tutorial_2" }, track.Take(3).Select(s => s.ID));
		// After the three opening segments the pattern repeats every three: two gameplay segments,
		// then a transition. E.g. index 5 gives (5 − 3) % 3 = 2, a transition, and index 6 gives
		// 0.
		for (int i = 3; i < track.Count; i++)
		{
			Assert.Equal((i - 3) % 3 == 2, track[i].Difficulty == SegmentDifficulty.Transition);
		}
		// The world is turned right to its limit: no transition turns further right.
		Assert.DoesNotContain(track, s => TrackSegmentRepository.GetDirection(s.Type) == Direction.Right);

		// Once the one-second game time has passed, Next hands out outro segments, and OnComplete
		// fires only with the last one.
		Host.Wait(1.1f);
		Assert.Equal("outro_1", selector.Next().ID);
		Assert.Equal(0, completed);
		Assert.Equal("outro_2", selector.Next().ID);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void TrackDataParserSortsSegmentsAndNamesUnknownWords()
	{
		// The relative path works because TestEnv sets the working folder to the repository root.
		TrackDataParser parser = new TrackDataParser(File.ReadAllText("Assets/Racing/Resources/TrackData.json"));
		SegmentData hard = parser.GetSegment("hard_1");
		Assert.Equal(SegmentDifficulty.Hard, hard.Difficulty);
		Assert.Equal(SegmentTrackCount.Three, parser.GetSegment("easy_1").TrackCount);
		Assert.Contains(hard.Obstacles, o => o.Type == ObstacleType.Spill && o.Position == new Vector2(2, 3));
		Assert.Equal(new[] { TrackEventType.CloseCall }, hard.EnterSegmentEvents);
		Assert.Equal(new[] { TrackEventType.EnablePlayerControls }, parser.GetSegment("intro_1").LeaveSegmentEvents);
		// Gameplay difficulties are the enum values 1 to 3.
		Assert.All(parser.GetGameplaySegments(), s => Assert.InRange((int)s.Difficulty, 1, 3));
		Assert.All(parser.GetSegmentsForDifficulty(SegmentDifficulty.Transition), s => Assert.StartsWith("transition", s.ID));
		Assert.Equal(SegmentType.Outro, parser.GetSegment("outro_2").Type);

		// A segment with an unknown type word makes the constructor throw ArgumentException naming
		// that word.
		string bad = "{\"segments\":{\"easy\":[{\"id\":\"a\",\"type\":\"zigzag\",\"obstacles\":[],\"pickups\":[],\"powerup\":{\"pos\":{\"x\":0,\"y\":0}},\"path\":[]}],\"medium\":[],\"hard\":[],\"transition\":[],\"special\":[]}}";
		Assert.Contains("zigzag", Assert.Throws<ArgumentException>(() => new TrackDataParser(bad)).Message);
	}

	[Fact]
	public void AnObstacleKeepsItsCollisionsWhileACarIsStillInside()
	{
		GameObject box = new GameObject("Box");
		box.AddComponent<BoxCollider>();
		GameObject part = new GameObject("Part");
		part.transform.SetParent(box.transform);
		BoxCollider partCollider = part.AddComponent<BoxCollider>();
		// The child collider exists before ObstacleBoundingBox is added, and right after that it
		// is disabled.
		box.AddComponent<ObstacleBoundingBox>();
		new GameObject("Car1").AddComponent<BoxCollider>();
		new GameObject("Car2").AddComponent<BoxCollider>();
		Assert.False(partCollider.enabled);
		// Part's collider stays enabled while any car is still inside and is disabled only when
		// the last one leaves.
		Commands.Run("touch Box OnTriggerEnter Car1", "touch Box OnTriggerEnter Car2", "touch Box OnTriggerExit Car1");
		Assert.True(partCollider.enabled);
		Commands.Run("touch Box OnTriggerExit Car2");
		Assert.False(partCollider.enabled);
	}
}
