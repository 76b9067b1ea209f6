// The utility behaviours where a scene places them; the static ones are reached with `call`.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Utilities()
	{
		Pz.Camera();
		Pz.Obj("LocalizationTest").AddComponent<LocalizationTest>();
		Pz.Set(Pz.Obj("Splash").AddComponent<VideoSplashScreen>(), "_splashScreenPath", "Splash.mp4");
		Pz.UI("SliderLabel", null, 640, 100).AddComponent<ShowSliderValue>();

		GameObject cameras = Pz.Obj("Cameras");
		MultipleCamerasPreview preview = Pz.Obj("CamerasPreview").AddComponent<MultipleCamerasPreview>();
		Camera[] previewed = new Camera[3];
		for (int i = 0; i < 4; i++)
		{
			Camera camera = Pz.Obj("Camera" + (i + 1), cameras).AddComponent<Camera>();
			camera.depth = -1;
			if (i < 3)
			{
				previewed[i] = camera;
			}
		}
		Pz.Set(preview, "allCamerasRoot", cameras);
		Pz.Set(preview, "cameras", previewed);

		GameObject particles = Host.CreatePrefab("ObstacleParticles");
		Pz.Set(particles.AddComponent<ObstacleParticleSystem>(), "_particleSystem", particles.AddComponent<ParticleSystem>());
		GameObject obstacle = Pz.Obj("Obstacle", null, 640, 360);
		GameObject baseObstacle = Pz.Obj("Base", obstacle, 640, 360);
		ObstacleCollisionTester tester = Pz.Obj("Collider", obstacle, 640, 360).AddComponent<ObstacleCollisionTester>();
		Pz.Set(tester.GetComponent<ParticleCollision>(), "_baseObstacle", baseObstacle);
		Pz.Set(tester.GetComponent<ParticleCollision>(), "_obstacleParticleSystemPrefab", particles.GetComponent<ObstacleParticleSystem>());

		Pz.Obj("Indestructible").AddComponent<IndestructibleObject>();
		GameObject goToMenu = Pz.UI("GoToMenu", null, 1200, 680);
		Pz.Button(goToMenu, goToMenu.AddComponent<GoToMenu>(), "OnGoToMenu");
	}
}
