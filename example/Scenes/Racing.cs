/*
 * Builds the racing minigame scene in code: a camera with CurveVortex, the game model and engine,
 * two spawn pools, a track builder whose prefab lookup is filled with segment, obstacle, oil-spill
 * and pickup prefabs, the player's car and one NPC car, and a canvas with the HUD and an end-game
 * screen. RacingSegment, RacingObstacle and RacingObstacleCollider make those prefabs, and every
 * obstacle collider is handed the same particle prefab. The engine is given the car, the NPC, the
 * player root and the builder only after those objects exist. The end-game parts are hidden last,
 * once all of them have been created.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The racing minigame: the player's car stays at the origin while the engine moves the track
	/// that TrackBuilder lays from the track data. A short game: 8 seconds of gameplay, then the outro.
	/// </summary>
	public static void RG_Main()
	{
		CurveVortex vortex = SceneParts.Obj("Main Camera", null, 0, 6, -12).AddComponent<CurveVortex>();
		vortex.gameObject.AddComponent<Camera>();
		vortex.enableCurve = true;
		vortex.offset = new Vector4(0, -10, 0, 0);
		vortex.distance = 60;

		GameObject game = SceneParts.Obj("RacingGame");
		RacingGameModel model = game.AddComponent<RacingGameModel>();
		// The segment id arrays name intro, tutorial and outro pieces of the track data by string,
		// so each must match an id in that data.
		model.GameDurationInSeconds = 8;
		model.IntroSegmentIds = new[] { "intro_1" };
		model.TutorialSegmentIds = new[] { "tutorial_1", "tutorial_2" };
		model.OutroSegmentIds = new[] { "outro_1", "outro_2" };
		game.AddComponent<TrackEventTranslator>();
		SceneParts.Obj("World").AddComponent<World>();
		SceneParts.Obj("TrackElementsWaitingRoom").AddComponent<TrackElementsWaitingRoom>();
		// Each pool's poolName is the same as its object's name, and PathologicalGames spawn pools
		// are found by that name, so these two strings are what spawning asks for.
		SceneParts.Obj("TrackSegment").AddComponent<SpawnPool>().poolName = "TrackSegment";
		SceneParts.Obj("Obstacle").AddComponent<SpawnPool>().poolName = "Obstacle";

		GameObject builder = SceneParts.Obj("TrackBuilder");
		builder.AddComponent<TrackSegmentSelector>();
		TrackBuilder trackBuilder = builder.AddComponent<TrackBuilder>();
		// The lookup is fetched, not added, so it has to be on the builder once
		// TrackSegmentSelector and TrackBuilder are added, or every assignment below fails.
		TrackPrefabLookup lookup = builder.GetComponent<TrackPrefabLookup>();
		// Control point p1 is where the entry and exit headings meet; the straight segment is 40
		// long with p1 halfway along it.
		lookup.TrackStraightSegment = RacingSegment("StraightSegment", 0, new Vector3(0, 0, 20), new Vector3(0, 0, 40));
		// Short curves go 20 ahead, then 20 along the 45° heading, and 20 × 0.7071 ≈ 14.142 each
		// way, so p2 = (∓14.142, 0, 34.142); a left curve pairs a negative angle with a negative
		// x.
		lookup.TrackShortLeftCurveSegment = RacingSegment("ShortLeftCurveSegment", -45, new Vector3(0, 0, 20), new Vector3(-14.142f, 0, 34.142f));
		lookup.TrackShortRightCurveSegment = RacingSegment("ShortRightCurveSegment", 45, new Vector3(0, 0, 20), new Vector3(14.142f, 0, 34.142f));
		// Long curves turn 90° inside a 30 by 30 square: forward 30 to p1, then sideways 30 to p2.
		lookup.TrackLongLeftCurveSegment = RacingSegment("LongLeftCurveSegment", -90, new Vector3(0, 0, 30), new Vector3(-30, 0, 30));
		lookup.TrackLongRightCurveSegment = RacingSegment("LongRightCurveSegment", 90, new Vector3(0, 0, 30), new Vector3(30, 0, 30));
		// The outro runs straight for 60, and the tutorial segment has the same shape as the
		// straight one.
		lookup.TrackOutroSegment = RacingSegment("OutroSegment", 0, new Vector3(0, 0, 30), new Vector3(0, 0, 60));
		lookup.TrackTutorialSegment = RacingSegment("TutorialSegment", 0, new Vector3(0, 0, 20), new Vector3(0, 0, 40));

		GameObject particles = Host.CreatePrefab("ObstacleParticles");
		ObstacleParticleSystem particleSystem = particles.AddComponent<ObstacleParticleSystem>();
		// The ParticleSystem sits on the same prefab and goes into ObstacleParticleSystem's
		// _particleSystem field; this one prefab is passed to every obstacle collider made below.
		SceneParts.Set(particleSystem, "_particleSystem", particles.AddComponent<ParticleSystem>());
		// The type argument is the component that sets the lane: AnimatorTrackElement for single,
		// short and long obstacles, and the double and triple lane types for the wider ones.
		lookup.SingleType1Prefab = RacingObstacle<AnimatorTrackElement>("SingleObstacle", particleSystem);
		lookup.ShortType1Prefab = RacingObstacle<AnimatorTrackElement>("ShortObstacle", particleSystem);
		lookup.LongType1Prefab = RacingObstacle<AnimatorTrackElement>("LongObstacle", particleSystem);
		lookup.SingleType2Prefab = RacingObstacle<AnimatorTrackElement>("SingleObstacle2", particleSystem);
		lookup.SingleType3Prefab = RacingObstacle<AnimatorTrackElement>("SingleObstacle3", particleSystem);
		lookup.DoubleLaneType1Prefab = RacingObstacle<DoubleLaneObstacle>("DoubleLaneObstacle", particleSystem);
		lookup.DoubleLaneType2Prefab = RacingObstacle<DoubleLaneObstacle>("DoubleLaneObstacle2", particleSystem);
		lookup.TripleLaneType1Prefab = RacingObstacle<TripleLaneObstacle>("TripleLaneObstacle", particleSystem);

		// The spill shows one collision box, in its lane (the centre one until SetLane says otherwise).
		GameObject spill = Host.CreatePrefab("OilSpill");
		OilSpillObstacle oilSpill = spill.AddComponent<OilSpillObstacle>();
		spill.AddComponent<Obstacle>();
		oilSpill.Mesh = SceneParts.Obj("Mesh", spill).AddComponent<MeshRenderer>();
		// The boxes sit at x = −3, 0 and 3, three lanes 3 apart, and each is given the spill's
		// Mesh object as the thing to hide when hit, not the whole spill.
		oilSpill.CollisionBoxLeft = RacingObstacleCollider("CollisionBoxLeft", spill, -3, oilSpill.Mesh.gameObject, particleSystem);
		oilSpill.CollisionBoxCenter = RacingObstacleCollider("CollisionBoxCenter", spill, 0, oilSpill.Mesh.gameObject, particleSystem);
		oilSpill.CollisionBoxRight = RacingObstacleCollider("CollisionBoxRight", spill, 3, oilSpill.Mesh.gameObject, particleSystem);
		oilSpill.CollisionBoxLeft.SetActive(false);
		oilSpill.CollisionBoxRight.SetActive(false);
		lookup.ObstacleOilSpillPrefab = spill.transform;

		GameObject pickups = Host.CreatePrefab("Pickups");
		pickups.AddComponent<AnimatorTrackElement>();
		GameObject holder = SceneParts.Obj("Holder", pickups);
		SceneParts.Set(pickups.AddComponent<PickupSeries>(), "_pickupsHolder", holder.transform);
		// Three coins lie along z at 0, 2 and 4, 0.5 up, each with its own BoxCollider held by its
		// Pickup.
		for (int i = 0; i < 3; i++)
		{
			GameObject coin = SceneParts.Obj("Coin" + (i + 1), holder, 0, 0.5f, 2 * i);
			SceneParts.Set(coin.AddComponent<Pickup>(), "_collider", coin.AddComponent<BoxCollider>());
		}
		lookup.PickupsPrefab = pickups.transform;
		// An empty array rather than an unset field: this scene offers no powerup prefabs.
		lookup.PowerupPrefabs = new Transform[0];

		// The player's car, with the colliders that obstacles react to, and a car ahead of it.
		GameObject playerRoot = SceneParts.Obj("PlayerRoot");
		GameObject playerCar = SceneParts.Obj("Car", playerRoot);
		Car car = playerCar.AddComponent<Car>();
		playerCar.AddComponent<BoxCollider>();
		foreach (string side in new[] { "ColliderLeft", "ColliderRight" })
		{
			// The two colliders sit 0.5 to each side of the car and 1 ahead of it, and each points
			// back to car so that an obstacle hit reaches Car.Collide.
			GameObject carCollider = SceneParts.Obj(side, playerCar, side == "ColliderLeft" ? -0.5f : 0.5f, 0, 1);
			carCollider.AddComponent<BoxCollider>();
			carCollider.AddComponent<ObstacleElementCollider>().Car = car;
		}
		// The NPC starts at x = 3, the right lane's offset, 20 ahead of the player.
		GameObject npc = SceneParts.Obj("NPCCar", null, 3, 0, 20);
		NPCCar npcCar = npc.AddComponent<NPCCar>();
		npcCar.CarRef = npc.AddComponent<Car>();
		npc.AddComponent<BoxCollider>();

		RacingGameEngine engine = game.AddComponent<RacingGameEngine>();
		// The engine's fields are given by name, so each string must match a field of the engine;
		// these calls come after the car, the NPC and the builder exist because the values are
		// those objects.
		SceneParts.Set(engine, "_playerCar", car);
		SceneParts.Set(engine, "NPCCars", new[] { npcCar });
		SceneParts.Set(engine, "_playerRoot", playerRoot.transform);
		SceneParts.Set(engine, "_trackBuilder", trackBuilder);

		// UI positions here are given around (640, 360), the canvas centre.
		GameObject canvas = SceneParts.UI("Canvas", null, 640, 360);
		canvas.AddComponent<Canvas>();
		GameObject hud = SceneParts.UI("HUD", canvas, 640, 360);
		HUD hudScript = hud.AddComponent<HUD>();
		hudScript.ScoreValue = SceneParts.UI("Score", hud, 1180, 680).AddComponent<Text>();
		// The leave button calls HUD.OnLeaveGame by name.
		SceneParts.Button("LeaveButton", hud, hudScript, "OnLeaveGame");
		UIMinigameMeter meter = SceneParts.UI("Meter", hud, 640, 680).AddComponent<UIMinigameMeter>();
		meter.slots = new Image[5];
		for (int i = 0; i < meter.slots.Length; i++)
		{
			// Five slots 20 apart, at x = 600, 620, 640, 660 and 680, centred on the meter at 640.
			meter.slots[i] = SceneParts.UI("Slot" + (i + 1), meter.gameObject, 600 + 20 * i, 680).AddComponent<Image>();
		}
		meter.emptyColor = Color.gray;
		meter.filledColor = Color.yellow;

		// The end-game screen listens from the start; its parts show after the game ends.
		GameObject endGame = SceneParts.UI("EndGame", canvas, 640, 360);
		EndGameUI endGameUI = endGame.AddComponent<EndGameUI>();
		SceneParts.UI("Overlay", endGame, 640, 360).AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		SceneParts.Set(endGameUI, "_score", SceneParts.UI("Score", endGame, 640, 400).AddComponent<Text>());
		SceneParts.Set(endGameUI, "_gameHud", hud);
		// Both end-game buttons call EndGameUI.Quit.
		SceneParts.Set(endGameUI, "_appisodeButton", SceneParts.Button("AppisodeButton", endGame, endGameUI, "Quit"));
		SceneParts.Set(endGameUI, "_homeButton", SceneParts.Button("HomeButton", endGame, endGameUI, "Quit"));
		// The loop runs last so that every part, the buttons included, starts hidden, while the
		// EndGame root itself stays active.
		foreach (Transform part in endGame.transform)
		{
			part.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A segment prefab: a curve from its origin through p1 to p2 (local), turning the track by angle.
	/// </summary>
	static Transform RacingSegment(string name, float angle, Vector3 p1, Vector3 p2)
	{
		GameObject segment = Host.CreatePrefab(name);
		// QuadraticBezierCurve is fetched, not added, so it must already be on the object; the
		// three points are local, and the first is the segment's origin.
		segment.AddComponent<TrackSegment>().SegmentAngle = angle;
		segment.GetComponent<QuadraticBezierCurve>().Points = new[] { Vector3.zero, p1, p2 };
		SceneParts.Obj("Road", segment).AddComponent<MeshRenderer>();
		return segment.transform;
	}

	/// <summary>
	/// An obstacle prefab: T sets its lane, its Base hides and its particles fly when a car hits its Collider.
	/// </summary>
	static Transform RacingObstacle<T>(string name, ObstacleParticleSystem particles) where T : Component
	{
		GameObject obstacle = Host.CreatePrefab(name);
		// T goes on the root beside Obstacle, and the single collider sits at x = 0 under the root
		// with Base as what it hides.
		obstacle.AddComponent<T>();
		obstacle.AddComponent<Obstacle>();
		GameObject baseObstacle = SceneParts.Obj("Base", obstacle);
		baseObstacle.AddComponent<MeshRenderer>();
		RacingObstacleCollider("Collider", obstacle, 0, baseObstacle, particles);
		return obstacle.transform;
	}

	/// <summary>
	/// Makes one collider child at local x and wires its ParticleCollision to the object to hide
	/// and to the shared particles; it returns the collider so the oil spill can keep its boxes and
	/// switch them on and off.
	/// </summary>
	static GameObject RacingObstacleCollider(string name, GameObject obstacle, float x, GameObject baseObstacle, ObstacleParticleSystem particles)
	{
		GameObject collider = SceneParts.Obj(name, obstacle, x);
		collider.AddComponent<BoxCollider>();
		collider.AddComponent<ObstacleCollider>();
		// Fetched, not added: ParticleCollision must come with ObstacleCollider.
		ParticleCollision collision = collider.GetComponent<ParticleCollision>();
		SceneParts.Set(collision, "_baseObstacle", baseObstacle);
		SceneParts.Set(collision, "_obstacleParticleSystemPrefab", particles);
		return collider;
	}
}
