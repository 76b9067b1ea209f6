/*
 * Builds and checks a sliding-image puzzle on top of Puzzle. Init sizes PIeceMovingManager's
 * Occupation to rows*columns and copies the grid size. DrawGrid instantiates one tile per cell,
 * numbered row by row, then LoadImagesToPosition creates a clickable image piece for each starting
 * cell that has a texture name and marks the other cells empty. Play rewires click handlers and
 * rebuilds Occupation from where pieces currently are. VerifyMatching compares every piece's name
 * against each non-starting solution grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlidingPuzzle:Puzzle
{
	public GameObject tilePanel;
    public RectTransform piecesPanel;
    public PIeceMovingManager pieceMovingManager;

 
     
    public override void Init(MinigameData data, int skipTime)
    {
        base.Init(data, skipTime);
        // A fresh list each Init, so flags from an earlier run do not carry over.
        pieceMovingManager.Occupation = new List<bool>();

        // Every cell starts occupied; LoadImagesToPosition later clears the cells with no texture.
        for (int i = 0; i < gameData.rows * gameData.columns; i++)
        {
            pieceMovingManager.Occupation.Add(true);
        }

        pieceMovingManager.rows = gameData.rows;
        pieceMovingManager.columns = gameData.columns;

        AdjustRectTransform(tilePanel.GetComponent<RectTransform>());
        AdjustRectTransform(piecesPanel);



       
    }

    public override void Begin()
    {
        base.Begin();
        Play();
    }

    public override void Play()
    {
        base.Play();
		if (this.gridCreated)
		{
		    SlidingPuzzlePiece[] pieces = GameObject.FindObjectsOfType<SlidingPuzzlePiece>();

  
            GridTile[] gridTiles = GameObject.FindObjectsOfType<GridTile>();


            // Clears one flag per grid tile, then the loop below re-marks only the cells holding a
            // piece, leaving the hole empty.
            for (int i = 0; i < gridTiles.Length; i++)
            {
                pieceMovingManager.Occupation[i] = false;
            }



		    for (int j = 0; j < pieces.Length; j++)
            {

                Button b = pieces[j].GetComponent<Button>();

                // Removing old listeners keeps repeated Play calls from stacking several
                // OnPieceClick calls on one click.
                b.onClick.RemoveAllListeners();
                // A per-iteration copy, so each lambda captures its own piece.
                SlidingPuzzlePiece piece = pieces[j];
                b.onClick.AddListener(() => { pieceMovingManager.OnPieceClick(piece); });
                pieceMovingManager.Occupation[pieces[j].position] = true;
           }
		}
    }
    

	public override void Complete()
	{
        base.Complete();
	}

public override void DrawGrid()
	{
        int count = 0;
        for (int y = 0; y < gameData.rows; y++)
        {

            // Cells are numbered y*columns + x; with 3 columns, row 1 column 2 is cell 5.
            for (int x = 0; x < gameData.columns; x++)
            {

                
                
                GameObject go = GameObject.Instantiate(tilePrefab);
                go.transform.SetParent(tilePanel.transform);


                // SetParent keeps world scale by default, so local scale is reset to 1 to match
                // the panel.
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                go.GetComponent<GridTile>().tileData.position = count;
                count++;



         }
        
        }
        gridCreated = true;
        LoadImagesToPosition();
    }

    public void LoadImagesToPosition()
    {
        int count = 0;
        
        for (int y = 0; y < gameData.rows; y++)
        {
            for (int x = 0; x < gameData.columns; x++)
            {

                // An empty texture name marks the starting hole, which gets no piece and is
                // flagged unoccupied.
                if (!string.IsNullOrEmpty(gameData.allTileData[GridType.Starting][count].textureName))
                {

                    GameObject go = new GameObject();

                    Image image = go.AddComponent<Image>();

                    RectTransform rt = go.GetComponent<RectTransform>();


                    rt.sizeDelta = new Vector2(100, 100);
                    rt.SetParent(piecesPanel);
                    // Pieces are 100x100 laid out from the panel's top-left corner; cell x=2, y=1
                    // lands at (200, -100).
                    rt.anchoredPosition = new Vector2(x * 100, y * -100);
           

                    Sprite sprite = Resources.Load<Sprite>("MinigameAssets/" + gameData.ID + "/" + gameData.allTileData[GridType.Starting][count].textureName);
                   
                    // The object name becomes the sprite name, and EvalSingleSolution compares
                    // that name with textureName.
                    go.name = sprite.name; 

                    image.sprite = sprite;

                    rt.localScale = new Vector3(1, 1, 1);


                    // Anchor and pivot at the top-left, so anchoredPosition is measured from the
                    // panel's top-left corner to the piece's top-left corner.
                    rt.anchorMin = new Vector2(0.0f, 1.0f);
                    rt.anchorMax = new Vector2(0.0f, 1.0f);
                    rt.pivot = new Vector2(0.0f, 1.0f);

                    SlidingPuzzlePiece piece = go.AddComponent<SlidingPuzzlePiece>();
                    piece.position = count;

                    Button b = go.AddComponent<Button>();
                    b.onClick.RemoveAllListeners();
                    // The lambda captures the piece created in this iteration, so each button
                    // moves its own piece.
                    b.onClick.AddListener(() => { pieceMovingManager.OnPieceClick(piece); });
                   

                   
                    pieceMovingManager.Occupation[count] = true;
                }
                else
                {

                    pieceMovingManager.Occupation[count] = false;
                }
                count++;



            
            }
        
        
        
        
        }
    
    
    
    }
	public override void Validate ()
	{

        base.Validate();
	}

	// Verification
	public override bool VerifyMatching ()
	{
        // Every grid other than Starting is an accepted solution; the first one that matches
        // returns true.
        foreach(KeyValuePair<GridType, Dictionary<int, TileData>> solution in gameData.allTileData)
		{
			if(solution.Key != GridType.Starting)
			{
                if(EvalSingleSolution(solution.Value))
				{
					return true;
				}
			}
		}
		return false;
	}
    public override void FreezeGrid()
    {


        SlidingPuzzlePiece[] pieces = GameObject.FindObjectsOfType<SlidingPuzzlePiece>();
        
        foreach (SlidingPuzzlePiece piece in pieces)
        {
            // Disables every piece button, so no further moves can start.
            Button button = piece.gameObject.GetComponent<Button>();
            button.interactable = false;

        }

    }

    public override void CleanGO()
    {
        // Destroys every component on this object except this one and its Transform.
        Component[] components = gameObject.GetComponents(typeof(Component));
        for (int i = 0; i < components.Length; i++)
        {
            if (!(components[i] is SlidingPuzzle) && !(components[i] is Transform))
            {
                UnityEngine.Object.Destroy(components[i]);
            }
        }
    }
	/// <summary>
	/// For each piece, looks up the solution entry at the piece's current cell and requires a
	/// matching name. A piece named after textureName "a" at cell 4 passes only if
	/// solution[4].textureName is "a". The hole is never checked directly, and with no pieces the
	/// result is true.
	/// </summary>
	bool EvalSingleSolution (Dictionary<int, TileData> solution)
	{

        SlidingPuzzlePiece[] pieces = GameObject.FindObjectsOfType<SlidingPuzzlePiece>();

        for (int i = 0; i < pieces.Length; i++)
        {
           
            // Component.name is the GameObject's name, which was set to the sprite name when the
            // piece was created.
            string imageName = pieces[i].gameObject.GetComponent<Image>().name;

            if(solution[pieces[i].position ].textureName != imageName )
            {
                return false;
            }


        }
	
		return true;
	}
}
