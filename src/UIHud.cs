/*
 * Hides the HUD canvas groups during conversations, cutscenes and puzzles, and shows them again
 * when those end. While the HUD is visible, Escape closes the inventory if it is open and
 * otherwise toggles the phone. Start and end messages set a single flag, so any end message shows
 * the HUD again even if another hiding event is still running.
 */
using UnityEngine;

public class UIHud : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup[] components;
    [SerializeField]
    private UIInventory _inventory;
	[SerializeField]
	private UIPhone _phone;

    private bool _hidden;

    private void Awake()
    {
        _hidden = false;
        Messenger.AddListener("OnConversationStart", Hide);
        Messenger.AddListener("CutsceneStart", Hide);
        Messenger.AddListener("PuzzleStarted", Hide);
        Messenger.AddListener("OnConversationEnd", Show);
        Messenger.AddListener("CutsceneEnd", Show);
        Messenger.AddListener("PuzzleEnded", Show);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("OnConversationStart", Hide);
        Messenger.RemoveListener("CutsceneStart", Hide);
        Messenger.RemoveListener("PuzzleStarted", Hide);
        Messenger.RemoveListener("OnConversationEnd", Show);
        Messenger.RemoveListener("CutsceneEnd", Show);
        Messenger.RemoveListener("PuzzleEnded", Show);
    }

    private void Update()
    {
		// While hidden, Escape is ignored, so neither the inventory nor the phone reacts.
		if (!_hidden && Input.GetKeyDown(KeyCode.Escape))
		{
            if (_inventory.IsOpened())
            {
                _inventory.Close();
            }
            else
            {
                _phone.TogglePhone();
            }
		}
    }

    private void Hide()
    {
        for(int i=0;i<components.Length;++i)
        {
            // Null entries in the inspector array are skipped rather than failing.
            if(components[i] != null)
            {
                // Zero alpha plus not interactable hides the group without deactivating it.
                components[i].alpha = 0;
                components[i].interactable = false;
            }
        }
        _hidden = true;
    }

    private void Show()
    {
        for (int i = 0; i < components.Length; ++i)
        {
            if (components[i] != null)
            {
                components[i].alpha = 1;
                components[i].interactable = true;
            }
        }
        _hidden = false;
    }
}
