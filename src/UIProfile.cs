/*
 * One profile slot identified by an id. Selecting it switches the active profile, and deleting
 * asks for confirmation before resetting it. RefreshDisplay sets buttons, color and label from
 * whether the profile exists and is current.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Localization;

public class UIProfile : MonoBehaviour
{
    [SerializeField]
    private Text _label;
    [SerializeField]
    private Image _background;

    [SerializeField]
    private GameObject _addButton;
    [SerializeField]
    private GameObject _resetButton;

    [SerializeField]
    private Color _buttonColorSelected;
    [SerializeField]
    private Color _buttonColorInactive;
    [SerializeField]
    private Color _buttonColorEmpty;

    private int _id;

    public void Init(int id)
    {
        _id = id;
        RefreshDisplay();
    }

    public void Select()
    {
        SingletonBehaviour<ProfileManager>.Instance.SwitchProfile(_id);
    }

    public void Delete()
    {
        SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("ResetAccountPopup", (popup) =>
        {
            if (((UIConfirmationPopup)popup).result)
            {
                SingletonBehaviour<ProfileManager>.Instance.ResetProfile(_id);
                RefreshDisplay();
            }
        });

    }

    public void RefreshDisplay()
    {
        bool filled = SingletonBehaviour<ProfileManager>.Instance.ProfileExists(_id);
        bool selected = SingletonBehaviour<ProfileManager>.Instance.currentProfileId == _id;

        // Add shows on an empty unselected slot, reset on a filled unselected one, and neither on
        // the selected slot. Example: with id 2 filled while profile 1 is current, the slot shows
        // reset, the inactive color and the profile label followed by 2.
        _addButton.SetActive(!filled && !selected);
        _resetButton.SetActive(filled && !selected);

        _background.color = !filled ? _buttonColorEmpty : !selected ? _buttonColorInactive : _buttonColorSelected;

        _label.text = !filled ? Localization.GetString("GENERIC_NEW_PROFILE") : string.Format("{0} {1}", Localization.GetString("GENERIC_PROFILE"), _id.ToString());
    }
    
}
