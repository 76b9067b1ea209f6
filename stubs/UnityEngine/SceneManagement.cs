// Stands in for Unity's UnityEngine.SceneManagement (engine stand-in; no Unity here; scenes load through Application.LoadLevel)
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
}
