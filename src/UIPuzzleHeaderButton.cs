/*
 * Sets up a puzzle header button by type from the PuzzleRoot above it.
 */
using UnityEngine;

public class UIPuzzleHeaderButton : MonoBehaviour
{

    public UIPuzzleHeaderButtonType ButtonType;
    public GameObject[] HintIcons;
    public GameObject[] HintButtons;

    private PuzzleRoot _root;

    // Use this for initialization
    void Start()
    {
        _root = gameObject.GetComponentInParent<PuzzleRoot>();
        switch (ButtonType)
        {
            case UIPuzzleHeaderButtonType.HINT:
                // Entry i is shown when i is below the hint count: two hints with three icons show
                // icons 0 and 1. HintButtons needs at least as many entries as HintIcons.
                for (int i = 0; i < HintIcons.Length; i++)
                {
                    HintIcons[i].SetActive(i < _root.GetNumberHints());
                    HintButtons[i].SetActive(i < _root.GetNumberHints());
                }
                break;
            case UIPuzzleHeaderButtonType.RESET:
                gameObject.SetActive(_root.CanBeReset);
                break;
            case UIPuzzleHeaderButtonType.INSTRUCTIONS:
                break;
        }
    }
}
