/*
 * Builds three profile slots from a prefab, with ids 1 to 3 stored at array indexes 0 to 2. It
 * refreshes all of them when a profile is loaded and toggles the list's animation.
 */
using UnityEngine;

public class UIProfiles : MonoBehaviour
{
    [SerializeField]
    private GameObject _profilePrefab;
    [SerializeField]
    private GameObject _profilesList;

    [SerializeField]
    private Animator _profilesAnimator;
    private readonly int kToggleHash = Animator.StringToHash("Toggle");

    private UIProfile[] profiles;

    private void Start()
    {
        profiles = new UIProfile[3];
        for (int i = 1; i < 4; ++i)
        {
            GameObject go = GameObject.Instantiate(_profilePrefab);
            go.transform.SetParent(_profilesList.transform, false);
            UIProfile profile = go.GetComponent<UIProfile>();
            profile.Init(i);
            profiles[i-1] = profile;
        }

        // The listener is added after the array is filled, so OnProfileLoaded never meets empty
        // entries.
        Messenger.AddListener("OnProfileLoaded", OnProfileLoaded);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("OnProfileLoaded", OnProfileLoaded);
    }

    private void OnProfileLoaded()
    {
        for (int i = 0; i < profiles.Length; ++i)
        {
            profiles[i].RefreshDisplay();
        }
    }

    public void ToggleProfiles()
    {
        _profilesAnimator.SetTrigger(kToggleHash);
    }
}
