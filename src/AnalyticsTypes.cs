/// <summary>
/// Enumerations of analytics events, dimensions and spender tiers. In each, the trailing Count
/// member equals the number of real entries above it.
/// </summary>
public enum AnalyticsEvents
{
	Launch = 0,
	Settings,
	Tutorial,
	SessionStart,
	Episode,
	Quest,
	Minigame,
	Puzzle,
	Dialogue,
	EpisodeAd,
	IAP,
	SkipPuzzle,
	TestEvent,

	Count   // Don't remove
};

public enum AnalyticsDimensions
{
	Engaged = 0,
	BoughtEpisode,
	AppVersion,

	Count				// Don't remove
}

public enum AnalyticsSpenderTypes
{
	Never = 0,
	Once,
	Multiple,

	Count          // Don't remove
}
