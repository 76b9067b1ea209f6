/*
 * Moves sliding-puzzle pieces on a rows-by-columns grid whose cells are numbered row by row from
 * 0. A click records the piece's cell, collects its in-range orthogonal neighbours and checks each
 * against Occupation. For an empty neighbour it finds the clicked piece and the grid tile at that
 * cell, starts a half-second slide and swaps the two occupation flags. When the slide ends it
 * sends Validate upward. Occupation must already hold rows*columns entries before the first click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PIeceMovingManager : MonoBehaviour {



    /// <summary>
    /// One flag per cell, true when a piece sits there; indexed by cell number.
    /// </summary>
    public List<bool> Occupation;
    public float rows;
    public float columns;
    /// <summary>
    /// Cell of the piece last clicked; read later by CheckForEmptySpot to find that piece and to
    /// clear its old cell.
    /// </summary>
    private int _targetPosition;
    public Dictionary<int, string> piecesOccupation = new Dictionary<int, string>();


    public void OnPieceClick(SlidingPuzzlePiece piece)
    {
        _targetPosition = piece.position;
        float position = piece.position;
        List<float> surrounding = GetSurroundingPiece(position);
        CheckForEmptySpot(surrounding);

    }

    private List<float> GetSurroundingPiece(float position)
    {
        float Left = -1;
        float Right = -1;
        float Top = -1;
        float Bottom = -1;

        List<float> Surroundings = new List<float>();
        // CASE 2 : Target is On the Left 
         if ((position == 0 || position % columns == 0))
        {
            Right = position + 1;
            Top = position - columns;
            Bottom = position + columns;
        }
        // CASE 1 : Target is on the right to the edge
        else if((position+1)%columns == 0)
        {

            Left = position - 1;
            Top = position - columns;
            Bottom = position + columns;
        }

        //CASE 3 : Target is on the Center
        else
        {

            Left = position - 1;
            Right = position + 1;
            Top = position - columns;
            Bottom = position + columns;
        
        }

         // Neighbours left at -1 are dropped here, and so is Top for first-row cells, since
         // position - columns is negative.
         if (Left >= 0)
         {
            Surroundings.Add(Left);

         }

         if (Top >= 0)
         {
             Surroundings.Add(Top);
         }
         // Right and Bottom must stay below rows*columns. On a 3x3 grid, cell 8 yields Bottom 11,
         // which fails 11 < 9 and is dropped.
         if (Right > 0 && Right < rows * columns)
         {

             Surroundings.Add(Right);
         }
         if (Bottom > 0 && Bottom < rows * columns)
         {

             Surroundings.Add(Bottom);
         }

        return Surroundings;
    }
    void CheckForEmptySpot(List<float> surroundings)
    {

        SlidingPuzzlePiece movingPieceClass = null;
        GridTile targetGridClass = null;
        // Each neighbour found empty when it is checked runs the move block; the flags are updated
        // before the next neighbour is examined.
        for (int i = 0; i < surroundings.Count; i++)
        {

            int index = (int)surroundings[i];
            if (!Occupation[index])
            {
                // Scans every live SlidingPuzzlePiece for the one still at the clicked cell; its
                // position has not been changed yet.
                SlidingPuzzlePiece[] pieces = Object.FindObjectsOfType<SlidingPuzzlePiece>();
                    
                for (int j = 0; j < pieces.Length; j++)
                {

                    if (pieces[j].position == _targetPosition)
                    {
                        movingPieceClass = pieces[j];
                    }
                }

                GridTile[] gridTile = GameObject.FindObjectsOfType<GridTile>();

                for (int j = 0; j < gridTile.Length; j++)
                {
                    if (gridTile[j].tileData.position == index)
                    {
                        targetGridClass = gridTile[j];
                    }
                }

                // The model (position and flags) is updated right after the coroutine starts, so a
                // click during the slide already sees the new layout.
                StartCoroutine(MoveToPosition(movingPieceClass,targetGridClass,0.5f));
                movingPieceClass.position = index;
                Occupation[index] = true;
                Occupation[_targetPosition] = false;
            }
        
        }
    
    
    }
    IEnumerator MoveToPosition(SlidingPuzzlePiece targetPiece,GridTile targetTile, float time)
    {

        float elapsedTime = 0;
        

        while (elapsedTime < time)
        {
            
            // Lerps from the current position toward the tile with t equal to elapsed time, so
            // each frame closes a growing fraction of the remaining gap. With time 0.5, t stays
            // below 0.5; at 0.25 s a frame covers a quarter of what is left.
            targetPiece.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(targetPiece.gameObject.GetComponent<RectTransform>().anchoredPosition, targetTile.gameObject.GetComponent<RectTransform>().anchoredPosition, (elapsedTime));
            elapsedTime += Time.deltaTime;
            
            yield return new WaitForEndOfFrame();
        }
        // Snaps exactly onto the tile, because the eased loop stops before arriving.
        targetPiece.gameObject.GetComponent<RectTransform>().anchoredPosition = targetTile.gameObject.GetComponent<RectTransform>().anchoredPosition;
        // Calls Validate on components of this object and its ancestors; DontRequireReceiver
        // avoids an error when none has it.
        SendMessageUpwards("Validate",SendMessageOptions.DontRequireReceiver);
        yield return null;

    }
	}
