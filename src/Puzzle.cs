/*
 * Base behaviour for a grid minigame loaded from JSON. Awake parses the text asset into
 * MinigameData and calls Init, which sets the grid column count and loads the background; Start
 * then calls Begin, which subclasses use to call Play. Play draws the grid once and notifies the
 * parent once. Results leave through a SucceedPuzzle message, the resultProcessor delegate, or
 * GotoNextState sent to the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Lorrorio.MiniJSON;


public class Puzzle : MonoBehaviour {

public delegate void ProcessResult(bool isSuccess);
public ProcessResult resultProcessor;

public GameObject playingPanel;
public GameObject tilePrefab;

public bool gridCreated = false;
public Image minigameBg;
public GridLayoutGroup gridLayout;
public GameObject successBtn;
public Canvas canvas;

public int skipTime = 30;

MinigameData _data;
public MinigameData gameData
{
	get { return _data; }
}


Dictionary<int, TileData> _actual;

bool success = false;
public bool Success
{
	get { return success; }
	set { success = value; }
}

bool _isPlaying = false;

public TextAsset file;

void Awake()
{	
	// The cast requires the JSON root to be an object.
	var d = (Dictionary<string, object>) Json.Deserialize(file.ToString());
	_data = new MinigameData(d);	
	// Init is virtual, so a subclass's override runs here, during Awake and before Start.
	Init(_data, skipTime);
}


	// Use this for initialization
	public void Start ()
	{
		Begin();
	}


	public void Forfeit()
	{
		FreezeGrid();
        // resultProcessor must be assigned before Forfeit or ForceSuccess is called, or invoking
        // it throws.
        resultProcessor(false);
	}

    public void ForceSuccess()
    {
        FreezeGrid();
		resultProcessor(true);
    }
	
	public virtual void Init(MinigameData data, int skipTime)
	{
		InitGridLayout();
		SetBackground();
	}
		
	public virtual void Begin()
	{

	}

	public virtual void Play()
	{
		if(!gridCreated)
		{
			DrawGrid();
		}
		if(!_isPlaying)
		{			
			StartTimer();
			NotifyParent();
			_isPlaying = true;
		}
	}
	public virtual void Complete()
	{
		Destroy(gameObject);
	}
	
	
	public virtual bool VerifyMatching()
	{
		return false;
	}
	
	public virtual void Validate()
	{
		// The Success check makes this fire once: later calls with a matching grid do nothing.
		if(VerifyMatching() && !Success)
		{
			Success = true;
			FreezeGrid();
			SendMessageUpwards("SucceedPuzzle");
		}
	}

	public virtual void DrawGrid ()
	{
	}

	public virtual void FreezeGrid()
	{

	}

	public virtual void CleanGO() 
	{	
	}
	

	public void ShowIntroPanel()
	{

	}

	public void ShowPlayingPanel()
	{
		playingPanel.SetActive(true);
	}

	public void NotifyParent()
	{
		if(transform.parent)
		{
			transform.parent.SendMessage("GotoNextState", SendMessageOptions.RequireReceiver);
		}
	}

	public void AdjustRectTransform(RectTransform rt)
	{
		// Each cell is 100 units: 4 columns and 3 rows give 400 by 300.
		rt.sizeDelta = new Vector2(gameData.columns * 100, gameData.rows * 100);
	}
	
	public void OnSkipClicked()
	{
		
	}
	
	private void SkipMinigame(object payload = null)
	{
		Success = false;
		NotifyParent();
	}

	void SetBackground()
	{
		Sprite resource = Resources.Load<Sprite>("MinigameAssets/"+gameData.ID+"/bg");
		minigameBg.sprite = resource;
		minigameBg.SetNativeSize();
		
		minigameBg.GetComponent<RectTransform>().sizeDelta = new Vector2(resource.rect.width, resource.rect.height);
	}
	
	void InitGridLayout()
	{
		gridLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
		gridLayout.constraintCount = _data.columns;
	}	

	
	void StartTimer() {
	}
	
	void OnSkipTimeComplete() {
	}
	
}
