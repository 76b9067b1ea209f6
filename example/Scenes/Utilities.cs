// The utility behaviours where a scene places them; the static ones are reached with `call`.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Utilities()
	{
		SceneParts.Camera();
		SceneParts.Obj("LocalizationTest").AddComponent<LocalizationTest>();
		SceneParts.Set(SceneParts.Obj("Splash").AddComponent<VideoSplashScreen>(), "_splashScreenPath", "Splash.mp4");
		SceneParts.UI("SliderLabel", null, 640, 100).AddComponent<ShowSliderValue>();

		GameObject cameras = SceneParts.Obj("Cameras");
		MultipleCamerasPreview preview = SceneParts.Obj("CamerasPreview").AddComponent<MultipleCamerasPreview>();
		Camera[] previewed = new Camera[3];
		// Four cameras are made under Cameras, which is passed as the root, but only the first
		// three go into the preview list; every one gets depth −1.
		for (int i = 0; i < 4; i++)
		{
			Camera camera = SceneParts.Obj("Camera" + (i + 1), cameras).AddComponent<Camera>();
			camera.depth = -1;
			if (i < 3)
			{
				previewed[i] = camera;
			}
		}
		SceneParts.Set(preview, "allCamerasRoot", cameras);
		SceneParts.Set(preview, "cameras", previewed);

		GameObject particles = Host.CreatePrefab("ObstacleParticles");
		SceneParts.Set(particles.AddComponent<ObstacleParticleSystem>(), "_particleSystem", particles.AddComponent<ParticleSystem>());
		// Obstacle, Base and Collider are all placed at (640, 360), with Base and Collider as
		// children of Obstacle.
		GameObject obstacle = SceneParts.Obj("Obstacle", null, 640, 360);
		GameObject baseObstacle = SceneParts.Obj("Base", obstacle, 640, 360);
		ObstacleCollisionTester tester = SceneParts.Obj("Collider", obstacle, 640, 360).AddComponent<ObstacleCollisionTester>();
		// ParticleCollision is fetched, not added, so it must come with ObstacleCollisionTester;
		// it is given Base to hide and the particle prefab made just above.
		SceneParts.Set(tester.GetComponent<ParticleCollision>(), "_baseObstacle", baseObstacle);
		SceneParts.Set(tester.GetComponent<ParticleCollision>(), "_obstacleParticleSystemPrefab", particles.GetComponent<ObstacleParticleSystem>());

		SceneParts.Obj("Indestructible").AddComponent<IndestructibleObject>();
		GameObject goToMenu = SceneParts.UI("GoToMenu", null, 1200, 680);
		// This Button call takes the object itself rather than a name, and wires it to
		// GoToMenu.OnGoToMenu.
		SceneParts.Button(goToMenu, goToMenu.AddComponent<GoToMenu>(), "OnGoToMenu");
	}
}
