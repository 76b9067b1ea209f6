// Stand-in for PixelCrushers Dialogue System's QuestState (the states a quest log shows).
namespace PixelCrushers.DialogueSystem
{
	public enum QuestState
	{
		Unassigned,
		Active,
		Success,
		Failure
	}
}
