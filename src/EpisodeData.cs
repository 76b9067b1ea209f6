/// <summary>
/// An episode's entry in the episode list.
/// </summary>
public class EpisodeData
{
	public string id;
	public string title;
	public string poster;
	public string preview;
	public bool builtIn;
	public string scene;
}
