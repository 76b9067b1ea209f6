/*
 * Jigsaw variant of Puzzle in which sprite pieces are dragged onto fixed solution positions. Begin
 * calls Play, which builds the tile grid and then spawns one draggable piece per sprite in the
 * minigame's asset folder; VerifyMatching then compares every piece with its solution and locks
 * those in place. Validate, run after each drag, reports success once all pieces match, and
 * FreezeGrid grays and disables them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PuzzlePieces : Puzzle {
public GameObject tilePanel;
public RectTransform gridRT;
bool _valid = false;

	public override void Init(MinigameData data, int skipTime)
	{
		base.Init(data, skipTime);		
		AdjustRectTransform(gridRT);
		AdjustRectTransform(tilePanel.GetComponent<RectTransform>());

		VerifyMatching();
	}

	public override void Begin()
	{
		base.Begin();
		Play();
		VerifyMatching();
	}

	public override void Play()
	{
		base.Play();
	}

	public override void Complete ()
	{
		base.Complete ();
	}

	public override void DrawGrid()
	{
		// Positions run row-major: with 3 columns, row 1 column 0 gets position 3.
		int position = 0;
		for(int i = 0; i < gameData.rows; i++)
		{
			for(int j = 0; j < gameData.columns; j++)
			{				
				GameObject newTile = Instantiate(tilePrefab);
				newTile.transform.parent = tilePanel.transform;
				newTile.GetComponent<RectTransform>().localScale= new Vector3(1f, 1f, 1f);
				newTile.GetComponent<GridTile>().tileData.position = position;
				position++;
			}
		}

		gridCreated = true;

		LoadsAssets();		
	}

	public void LoadsAssets()
	{
		Sprite[] resources = Resources.LoadAll<Sprite>("MinigameAssets/"+ gameData.ID);
		for (int i = 0; i < resources.Length; i++)
		{
			// Sprites named bg and intro are scenery. Every other sprite becomes a piece whose
			// name keys PiecesStart and PiecesSolution, and a name missing from either throws.
			if((resources[i].name != "bg") && (resources[i].name != "intro"))
			{
				GameObject go = Instantiate(Resources.Load<GameObject>("PuzzlePieceTile"));
				go.name = resources[i].name;

				Image img = go.GetComponent<Image>();
				img.sprite = resources[i];
				img.SetNativeSize();
				img.preserveAspect = true;

				RectTransform rt = go.GetComponent<RectTransform>();

				go.transform.SetParent(gridRT.transform);
				rt.anchoredPosition = gameData.PiecesStart[resources[i].name];
				rt.localScale = new Vector3(1f,1f,1f);
				rt.sizeDelta = new Vector2(resources[i].rect.width, resources[i].rect.height);

				go.AddComponent<Piece>();
			}
		}
	}

	
	public void OnPieceEndDrag(GridTile tile)
	{		
		Validate();

		tile.CheckIfValid();
	}

	public override void Validate ()
	{
		base.Validate();
	}
	
	public override bool VerifyMatching ()
	{
		
		Piece[] pieces = GetComponentsInChildren<Piece>();
		bool valid = true;
		for(int i=0; i < pieces.Length; i++)
		{
			Vector2 pos =  pieces[i].GetComponent<RectTransform>().anchoredPosition;
			Vector2 solution = gameData.PiecesSolution[pieces[i].name];
			// A squared distance under 0.0001 means the piece is within 0.01 units of its
			// solution. With no pieces the loop is skipped and the result is true.
			pieces[i].validPosition = (Vector2.SqrMagnitude(pos - solution) < 0.0001f);
			valid &= pieces[i].validPosition;

			if(pieces[i].validPosition)
			{
					GameObject go = pieces[i].gameObject;
					// Nothing here unlocks a piece, so a matched piece stays fixed.
					go.GetComponent<PuzzlePieceTileDrag>().LockedPosition = true;
			}
		}
		return valid;
	}
	
	public override void FreezeGrid()
	{
		Piece[] pieces = GetComponentsInChildren<Piece>();
		for(int i=0; i < pieces.Length; i++)
		{
			pieces[i].GetComponent<Image>().color = Color.gray;
			pieces[i].GetComponent<PuzzlePieceTileDrag>().enabled = false;
		}
	}
	
	public override void CleanGO() 
	{		
		Component[] comps = gameObject.GetComponents(typeof(Component));

		for(int i=0; i < comps.Length; i++)
		{
			// Strips every other component, keeping only this puzzle script and the Transform.
			if(!((comps[i] is PuzzlePieces) || (comps[i] is Transform)))
			{
				Destroy(comps[i]);
			}
		}
	}


}
