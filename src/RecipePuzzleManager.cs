/*
 * Drives the recipe puzzle with its own hit tests on the Puzzle layer. A press records the
 * ingredient under the pointer and tints it, and a release on that same ingredient forwards the
 * click. The mix button checks every ingredient against its required amount and sends
 * SucceedPuzzle when all match. Each frame the bowl sprite is chosen from the share of all
 * ingredient levels that are filled, and input is ignored while the PuzzleRoot popup is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class RecipePuzzleManager : MonoBehaviour
{
    [SerializeField]
    private Camera _puzzleCamera;
    [SerializeField]
    private RecipePuzzleIngredient[] _ingredients;
    [SerializeField]
    private SpriteRenderer _bowlSpriteRenderer;
    [SerializeField]
    private Sprite[] _bowlStates;
    [SerializeField]
    private LocalizedTextMesh _recipeText;
    [SerializeField]
    private GameObject _mixButton;

    private int _currentBowlState;
    int _maxAmountIngredient;
    PuzzleRoot _root;

    private RecipePuzzleIngredient _currentIngredientClicked;

    // Use this for initialization
    void Start()
    {
        foreach (RecipePuzzleIngredient ingredient in _ingredients)
        {
            // The sum of every ingredient's button count is the full bowl used by the sprite scale
            // below.
            _maxAmountIngredient += ingredient.MaxLevel;
        }
        _root = gameObject.GetComponentInParent<PuzzleRoot>();
    }

    // Update is called once per frame
    void Update()
    {
        _bowlSpriteRenderer.sprite = _bowlStates[Mathf.Min(_currentBowlState, _bowlStates.Length)];

        // Release and press sit in an else-if chain, so a frame that has both handles only the
        // release.
        if (Input.GetMouseButtonUp(0))
        {

        	if(!_root.IsPopupShown())
			{
				Vector3 p = _puzzleCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector2 p2d = new Vector2(p.x,p.y);
				Collider2D hit = Physics2D.OverlapPoint(p2d, LayerMask.GetMask(new string[] {"Puzzle"}));
				if(hit != null)
				{
				    GameObject hitObject = hit.gameObject;

				    if (hitObject == _mixButton)
				    {
				        bool valid = true;
				        foreach (RecipePuzzleIngredient ingredient in _ingredients)
				        {
				            valid = valid && ingredient.CurrentLevelValid();
				            // ShowValidAnim runs for each ingredient even after one fails, since
				            // only CurrentLevelValid is inside the short-circuit.
				            ingredient.ShowValidAnim();
				        }
				        if (valid)
				            SendMessageUpwards("SucceedPuzzle");
				    }

				    RecipePuzzleIngredient hitIngredient = hitObject.GetComponentInParent<RecipePuzzleIngredient>();
				    if (hitIngredient != null)
				    {
				        // The click counts only if the press began on this same ingredient.
				        if (_currentIngredientClicked == hitIngredient)
				        {
				            hitIngredient.OnIngredientButtonClick(hitObject);
				            _currentIngredientClicked = null;
				        }
				    }
				}
				// If this is still set, the release missed the pressed ingredient, so its pressed
				// tint is undone.
				if(_currentIngredientClicked != null)
				{
					_currentIngredientClicked.ResetButton();
					_currentIngredientClicked = null;
				}
			}
        }

        else if (Input.GetMouseButtonDown(0))
        {
			if(!_root.IsPopupShown())
			{
		        
				Vector3 p = _puzzleCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector2 p2d = new Vector2(p.x,p.y);
				Collider2D hit = Physics2D.OverlapPoint(p2d, LayerMask.GetMask(new string[] {"Puzzle"}));
				if(hit != null)
				{
				    GameObject hitObject = hit.gameObject;
				    RecipePuzzleIngredient hitIngredient = hitObject.GetComponentInParent<RecipePuzzleIngredient>();
				    if (hitIngredient != null)
				    {
				        hitIngredient.OnIngredientButtonDown(hitObject);
				        _currentIngredientClicked = hitIngredient;
				    }
				}
			}
        }


        int totalAmount = 0;
        foreach (RecipePuzzleIngredient ingredient in _ingredients)
        {
            totalAmount += ingredient.CurrentLevel;
        }
        // The bowl index is the filled share times the sprite count: 3 of 6 levels with 4 sprites
        // gives 2, and a full bowl gives 4, clamped to 3.
        int state = (int)(((float)totalAmount / (float)(_maxAmountIngredient)) * _bowlStates.Length);
        _bowlSpriteRenderer.sprite = _bowlStates[Mathf.Min(state, _bowlStates.Length - 1)];
    }

    public void Reset()
    {
        foreach (RecipePuzzleIngredient ingredient in _ingredients)
        {
            ingredient.CurrentLevel = 0;
        }
    }
}
