/*
 * Enumerates four entry tag formats, each named after the parts it combines.
 */
namespace PixelCrushers.DialogueSystem
{
    public enum EntrytagFormat
    {
        ActorName_ConversationID_EntryID,
        ConversationTitle_EntryID,
        ActorNameLineNumber,
        SubtitleKey
    }

}
