/*
 * In-game phone driven by an Animator. Layer 0 states tagged "opened" and "closed" decide whether
 * a toggle opens or closes it, and layer 1 carries notifications. Opening shows the back panel and
 * quest log and syncs the audio toggles with the audio manager. Opening the inventory or starting
 * a conversation closes it. Quest updates refresh an open quest log, or, while it is shut, queue a
 * main-quest banner or play a notification. Every update is tagged for analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using Lorrorio.Localization;

public class UIPhone : MonoBehaviour
{
    public Toggle muteMusicToggle;
    public GameObject musicOn;
    public GameObject musicOff;
    public Toggle muteVoiceToggle;
    public GameObject voiceOn;
    public GameObject voiceOff;

    public GameObject backPanel;

    [SerializeField]
    private EoHQuestLogWindow _questLog;
    [SerializeField]
    private UIMainQuest _mainQuestUpdate;
    private Animator _animator;
    private readonly int kOpenTrigger = Animator.StringToHash("Open");
    private readonly int kCloseTrigger = Animator.StringToHash("Close");
    private readonly int kNotifyTrigger = Animator.StringToHash("Notify");
    private readonly int kOpenedTag = Animator.StringToHash("opened");
    private readonly int kClosedTag = Animator.StringToHash("closed");
    private readonly int kOpenState = Animator.StringToHash("Open");
    private readonly int kClosedState = Animator.StringToHash("Closed");
    private readonly int kHiddenState = Animator.StringToHash("Hidden");

    /// <summary>
    /// Listeners are added in Awake and removed only in OnDestroy, so they stay active while the
    /// object is disabled.
    /// </summary>
    private void Awake()
    {
        _animator = GetComponent<Animator>();

        Messenger.AddListener("OnInventoryOpened", ClosePhone);
        Messenger.AddListener("OnConversationStart", ClosePhone);
        Messenger.AddListener<string, QuestState>("OnMainQuestUpdated", MainQuestUpdated);
        Messenger.AddListener<string, int, QuestState>("OnSubQuestUpdated", SubQuestUpdated);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("OnInventoryOpened", ClosePhone);
        Messenger.RemoveListener("OnConversationStart", ClosePhone);
        Messenger.RemoveListener<string, QuestState>("OnMainQuestUpdated", MainQuestUpdated);
        Messenger.RemoveListener<string, int, QuestState>("OnSubQuestUpdated", SubQuestUpdated);
    }

    public void TogglePhone()
    {
        // Only layer 0's state tag is checked. During a transition or in an untagged state,
        // neither tag matches and the call does nothing.
        int tagHash = _animator.GetCurrentAnimatorStateInfo(0).tagHash;
        if (tagHash == kOpenedTag)
        {
            ClosePhone();
        }
        else if(tagHash == kClosedTag)
        {
            OpenPhone();
        }
    }

    public void OpenPhone()
    {
        backPanel.SetActive(true);
        _questLog.Open();
        // Layer 1 jumps straight to its Hidden state before the Open trigger is set.
        _animator.Play(kHiddenState, 1);
        _animator.SetTrigger(kOpenTrigger);

        muteMusicToggle.isOn = SingletonBehaviour<AudioManager>.Instance.IsMusicOn();
        musicOn.SetActive(muteMusicToggle.isOn);
        musicOff.SetActive(!muteMusicToggle.isOn);

        muteVoiceToggle.isOn = SingletonBehaviour<AudioManager>.Instance.IsSoundOn();
        voiceOn.SetActive(muteVoiceToggle.isOn);
        voiceOff.SetActive(!muteVoiceToggle.isOn);


        Messenger.Broadcast("OnPhoneOpened");
    }

    public void ClosePhone()
    {
        backPanel.SetActive(false);
        _questLog.Close();
        _animator.SetTrigger(kCloseTrigger);
    }

    private void MainQuestUpdated(string quest, QuestState state)
    {
        // While the log is open it is opened again instead of showing a banner. Banners are queued
        // only for quests becoming active.
        if (_questLog.IsOpen)
        {
            _questLog.Open();
        }
        else if(state == QuestState.Active)
        {
            _mainQuestUpdate.QueueUpdate(quest);
        }

        SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.Quest, "QuestID", quest, "State", state.ToString());
    }

    private void SubQuestUpdated(string quest, int entry, QuestState state)
    {
        if (_questLog.IsOpen)
        {
            _questLog.Open();
        }
        else if (state == QuestState.Active)
        {
            // Sub-quest activations play the Notify trigger rather than queuing a banner text.
            _animator.SetTrigger(kNotifyTrigger);
        }

        SingletonBehaviour<AnalyticsManager>.Instance.TagEvent(AnalyticsEvents.Quest, "QuestID", quest, "Entry", entry.ToString(), "State", state.ToString());
    }

    public void OnHomeButtonClicked()
    {
        SingletonBehaviour<EpisodeManager>.Instance.UnloadEpisode(true);
    }

    public void OnMuteMusicValueChanged(bool isOn)
    {
        SingletonBehaviour<AudioManager>.Instance.SetMusicState(isOn);
        musicOn.SetActive(isOn);
        musicOff.SetActive(!isOn);

    }

    public void OnMuteVoiceValueChanged(bool isOn)
    {
        SingletonBehaviour<AudioManager>.Instance.SetSoundState(isOn);
        voiceOn.SetActive(isOn);
        voiceOff.SetActive(!isOn);
    }
}
