/*
 * Runs a rotate-the-tiles puzzle on top of Puzzle. DrawGrid creates one TurningTile per cell from
 * the Starting grid, turns it to its starting angle and stores its TileData in _actual under its
 * cell number. Because those TileData objects are shared with the tiles, clicks update _actual
 * directly. Each click calls Validate, which accepts any non-Starting grid as a solution; on the
 * first match it freezes the grid and sends SucceedPuzzle upward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurningTiles:Puzzle
{

	/// <summary>
	/// Current tile state by cell number; it holds the same objects the tiles mutate.
	/// </summary>
	private Dictionary<int, TileData> _actual;

	public GameObject tilePanel;
	
     
    public override void Init(MinigameData data, int skipTime)
    {
        base.Init(data, skipTime);
        _actual = new Dictionary<int, TileData>();

    }


    public override void Begin()
    {
        Play();
    }
	
	public override void Play()
	{
        base.Play();

		if (this.gridCreated) 
		{
			TurningTile[] tiles = GameObject.FindObjectsOfType<TurningTile>();
			for (int i = 0; i < tiles.Length; i++) 
			{
				// Re-indexes _actual from the tiles' current data by their position.
				_actual[tiles[i].tileData.position] = tiles[i].tileData;
			}
		}
    }
    
	public override void Validate ()
	{

        // Success is checked first so the freeze and the SucceedPuzzle message happen only once.
        if (VerifyMatching() && !Success)
		{
			Success = true;
			FreezeGrid ();
			SendMessageUpwards("SucceedPuzzle");
		}
	}

    public override void DrawGrid()
	{
        int count = 0;
        for (int y = 0; y < gameData.rows; y++)
        {

            for (int x = 0; x < gameData.columns; x++)
            {

                
                
                GameObject go = Instantiate(tilePrefab);
                go.transform.parent = tilePanel.transform;


                RectTransform rt = go.GetComponent<RectTransform>();
                Image image = go.GetComponent<Image>();
                TurningTile tile = go.GetComponent<TurningTile>();
                tile.target = this;

                tile.tileData = gameData.allTileData[GridType.Starting][count];

                // Turns by the negative angle, matching the clockwise -90 turn each click applies.
                rt.Rotate(0,0, -tile.tileData.rotateAngle);
                image.sprite = Resources.Load<Sprite>("MinigameAssets/" + gameData.ID + "/" + tile.tileData.textureName);
                _actual[count] = tile.tileData;
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                count++;



         }
        
        }
        gridCreated = true;

    }

	// Verification
        public override bool VerifyMatching()
        {
            foreach (KeyValuePair<GridType, Dictionary<int, TileData>> solution in gameData.allTileData)
            {
                if (solution.Key != GridType.Starting)
                {
                    if (EvalSingleSolution(solution.Value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
	public override void FreezeGrid () {
		
		foreach(var item in _actual)
		{
			// With canRotate off, later clicks no longer turn tiles but still call Validate.
			_actual[item.Key].canRotate = false;

		}

		foreach (TurningTile tt in GetComponentsInChildren<TurningTile>())
		{
			Button b_Turn = tt.gameObject.GetComponent<Button>();
			b_Turn.interactable = false;
		}

	}
	
	bool EvalSingleSolution (Dictionary<int, TileData> solution)
	{

		foreach(KeyValuePair<int, TileData> pair in solution)
		{
	
			// Only entries flagged isPartOfSolution are compared; if entry 4 is flagged with 90,
			// tile 4 must currently be at 90.
			if (pair.Value.isPartOfSolution && pair.Value.rotateAngle != _actual[pair.Key].rotateAngle)
			{
				return false;
			}
		}
	
		return true;
	}
}
