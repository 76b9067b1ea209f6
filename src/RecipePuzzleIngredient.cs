/*
 * One ingredient row whose amount, CurrentLevel, runs from 0 to the number of level buttons.
 * Clicks set or cycle the amount, and a flag makes the next Update retint the buttons, so those up
 * to the amount look normal and the rest disabled. RecipePuzzleManager routes presses and releases
 * here and checks each amount against AmountRequired.
 */
using UnityEngine;

public class RecipePuzzleIngredient : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _buttons;
    [SerializeField]
    private GameObject _addIngredientButton;
    private SpriteRedererUITinter _uiTinter;
    public int AmountRequired;
    public int CurrentLevel;
    private bool updateButtons = true;
    // Use this for initialization
    void Start()
    {
        foreach (GameObject button in _buttons)
        {
            if (button.GetComponent<SpriteRedererUITinter>() != null)
                button.GetComponent<SpriteRedererUITinter>().SetTransition(SpriteRendererUITinterState.DISABLED, true);
        }
        // A SpriteRedererUITinter is required on this object, because ResetButton and
        // OnIngredientButtonDown use it.
        _uiTinter = GetComponent<SpriteRedererUITinter>();
        _uiTinter.SetTransition(SpriteRendererUITinterState.NORMAL, true);
    }

    void Update()
    {
        if (updateButtons)
        {
            updateButtons = false;
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Button i shows as filled when i is below CurrentLevel: at level 2, buttons 0 and
                // 1 are normal and the rest disabled.
                if (i + 1 <= CurrentLevel)
                {
                    _buttons[i].GetComponent<SpriteRedererUITinter>().SetTransition(SpriteRendererUITinterState.NORMAL, false);
                }
                else
                {
                    _buttons[i].GetComponent<SpriteRedererUITinter>().SetTransition(SpriteRendererUITinterState.DISABLED, false);
                }
            }
        }
    }

    public int MaxLevel
    {
        get
        {
            return _buttons.Length;
        }
    }

    public void ShowValidAnim()
    {
        gameObject.GetComponent<ValidTinter>().SetTransition((CurrentLevelValid()) ? ValidTinterState.VALID : ValidTinterState.INVALID, false);
    }

    public bool CurrentLevelValid()
    {
        return AmountRequired == CurrentLevel;
    }

    public void OnIngredientButtonClick(GameObject clickedObject)
    {
        bool clickedLevelButton = false;

        if (clickedObject == _addIngredientButton)
        {
            CurrentLevel++;
            // The add button cycles the amount: with 3 level buttons, 3 goes to 4 and wraps to 0.
            if (CurrentLevel > _buttons.Length)
            {
                CurrentLevel = 0;
            }
            ResetButton();
            return;
        }

        for (int i = 0; i < _buttons.Length; i++)
        {
            if (clickedObject == _buttons[i])
            {
                clickedLevelButton = true;
                // Clicking the top filled button lowers the amount by one, and any other level
                // button sets the amount to its own count. At level 2, button 1 gives 1 and button
                // 2 gives 3.
                if (CurrentLevel == i + 1)
                {
                    CurrentLevel = i;
                }
                else
                {
                    CurrentLevel = i + 1;
                }
            }
        }
        // A click on anything else in this row clears the amount.
        if (!clickedLevelButton)
        {
            CurrentLevel = 0;

        }

        updateButtons = true;
    }

    public void ResetButton()
    {
        _uiTinter.SetTransition(SpriteRendererUITinterState.NORMAL, false);
        updateButtons = true;
    }
    public void OnIngredientButtonDown(GameObject pressedObject)
    {

        // A level button lights up when pressed. A press elsewhere in the row tints the row
        // itself, which ResetButton later restores.
        if (pressedObject.GetComponent<SpriteRedererUITinter>() != null)
        {
            pressedObject.GetComponent<SpriteRedererUITinter>().SetTransition(SpriteRendererUITinterState.HIGHLIGHTED, false);
            return;
        }
        _uiTinter.SetTransition(SpriteRendererUITinterState.PRESSED, false);

    }
}
