/*
 * Runs one level of a grid puzzle in which smiley-face sequences sit as the first child of GridRep
 * cells. Clicking a face removes it together with every same-type face linked to it through left,
 * right, up and down neighbours, but only when that group has at least three faces. Two buttons
 * turn the whole grid by 90 degrees. After a removal or a turn, MoveSmileyFacesAfterGridRotate
 * slides faces into empty cells along the axis set by the grid's angle. When the longest slide
 * ends, putQ either reopens input or raises LevelDone(0) once no type has three faces left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using SelbeRio.Visual;
using SelbeRio.Events;

using SelbeRio.GameUtil;
using DG.Tweening;

public class RotateGridPoper : MonoBehaviour
{
    /// <summary>
    /// Seconds each 90-degree grid turn takes, used as the DORotate duration.
    /// </summary>
    public float rotateSpeed = 2f;
    /// <summary>
    /// Second argument of the TimeCalculator that times the slides of faces after a move.
    /// </summary>
    public float timeCalcSpeed = 0.1f;

    public GridRep grid;
    public ObjectSequence[] smileyFaces;
    public GameObject[] buttons;

	public event UnityAction<int> LevelDone;
    public event UnityAction<int> DoSound;

    /// <summary>
    /// Cleared when a removal or turn starts, and set again only by putQ once faces settle and a
    /// match is still possible.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// Which of the four grid angles is current: 0, 1, 2 or 3 for about 0, 90, 180 and 270 degrees.
    /// It keeps its last value when the angle fits none of them.
    /// </summary>
    private int gridPosition;

    TimeCalculator timeCalc;

	void Start () {

		timeCalc = new TimeCalculator(1f, timeCalcSpeed);

		// Adding mouse event listeners for buttons
		for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += this.ButtonClicked;
        }

		// Adding mouse listeners and initial position for smiley face sequences
		// Also fits sequences in place

        foreach (ObjectSequence o in smileyFaces)
        {
            o.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += this.SmileyFaceClicked;
            ObjectController oc = o.gameObject.GetComponent<ObjectController>();

            // Each face is parented to the cell named by its ObjectController x and y and centred
            // there. Neighbour checks find faces only as a cell's first child, so x and y must
            // match this parent.
            oc.transform.parent =  grid[oc.x][oc.y].transform;
            oc.transform.localPosition = Vector3.zero;

        }

        // Checks for a possible match before the first click.
        putQ();
	}

    void putQ()
    {
        // Called from Start and, through Invoke, after every settle. When no type has three faces
        // left, input stays off and ChangeLevel runs two seconds later.
        if (!MoreMoves())
        {
            canClick = false;
            Debug.Log("NO MORE MOVES, END LEVEL");

            Invoke("ChangeLevel", 2);
        }else{
            canClick = true;
        }
    }

    void SmileyFaceClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_PRESSED && canClick)
        {

            // A fresh list on each click; CheckNeighbours fills it and also uses it as the set of
            // faces already visited.
            smileyFacesToRemove = new List<GameObject>();
            CheckNeighbours(target.gameObject);

            // if we have more than two same neighbours, remove them
            if (smileyFacesToRemove.Count > 2)
            {
                canClick = false;

                if (DoSound != null)
                {
                    DoSound(1);
                }

                // Each removed face drops its click handler and leaves its cell, so the cell
                // counts as empty for the slide. If the face's shown child has a child of its own,
                // that object is detached and activated so it outlives Destroy.
                foreach (GameObject g in smileyFacesToRemove)
                {
                    g.GetComponent<SequenceMouseEvent>().MouseEvent -= this.SmileyFaceClicked;
                    g.transform.parent = null;
                    Transform t = g.GetComponent<ObjectSequence>().CurrentChild.transform;
                    if (t.childCount > 0)
                    {
                        GameObject next;
                        next = t.GetChild(0).gameObject;
                        next.transform.parent = null;
                        next.SetActive(true);
                    }
                    
                    Destroy(g);

                }

                // Settles the remaining faces at the current angle without turning the grid; putQ
                // then decides whether input comes back.
                MoveSmileyFacesAfterGridRotate();

            }
        }
    }

    bool MoreMoves()
    {
        // Counts the faces of each non-zero type across smileyFaces and returns true as soon as
        // any type reaches three. For example, with types 2, 1, 2, 2 it stops at the third 2.
        // Adjacency is not checked, only totals.
        bool hasMoreMoves = false;

        int[] HelpArr = new int[4];
        for (int i = 0; i<4; i++)
        {
            HelpArr[i] = 0;
        }

        foreach (ObjectSequence o in smileyFaces)
        {
            // Destroyed faces compare equal to null in Unity, so removed faces are not counted.
            if (o != null)
            {
                if (o.CurrentChildIndex != 0)
                {
                    // Non-zero types must lie in 1 to 4, which map to slots 0 to 3; type 0 is
                    // never counted.
                    HelpArr[o.CurrentChildIndex - 1]++;
                    if (HelpArr[o.CurrentChildIndex - 1] > 2)
                    {
                        hasMoreMoves = true;
                        break;
                    }
                }
            }
        }

        return hasMoreMoves;
    }

    List<GameObject> smileyFacesToRemove;

    /// <summary>
    /// Depth-first flood fill. It adds the face, then recurses into each of the four neighbouring
    /// cells that holds an unvisited face of the same CurrentChildIndex. Example: for three equal
    /// faces in a row, clicking the middle one adds the middle, then the left, then the right,
    /// giving three entries. x is bounded by grid.rows and y by grid.cols.
    /// </summary>
    void CheckNeighbours(GameObject target)
    {
        smileyFacesToRemove.Add(target);

        ObjectController objC = target.GetComponent<ObjectController>();
        ObjectSequence objS = target.GetComponent<ObjectSequence>();

        // The Left Side
        if (objC.x - 1 >= 0 && grid[objC.x-1][objC.y].transform.childCount > 0)
        {
            // A cell's occupant is its first child only.
            GameObject neighbour = grid[objC.x-1][objC.y].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                if (neighbour.GetComponent<ObjectSequence>().CurrentChildIndex == objS.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }

        // The Up Side
        if (objC.y + 1 < grid.cols && grid[objC.x][objC.y+1].transform.childCount > 0)
        {
            GameObject neighbour = grid[objC.x][objC.y+1].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                if (neighbour.GetComponent<ObjectSequence>().CurrentChildIndex == objS.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }

        // The Right Side
        if (objC.x + 1 < grid.rows && grid[objC.x+1][objC.y].transform.childCount > 0)
        {
            GameObject neighbour = grid[objC.x+1][objC.y].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                if (neighbour.GetComponent<ObjectSequence>().CurrentChildIndex == objS.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }

        // The Down Side
        if (objC.y - 1 >= 0 && grid[objC.x][objC.y-1].transform.childCount > 0)
        {
            GameObject neighbour = grid[objC.x][objC.y-1].transform.GetChild(0).gameObject;

            if (!smileyFacesToRemove.Contains(neighbour))
            {
                if (neighbour.GetComponent<ObjectSequence>().CurrentChildIndex == objS.CurrentChildIndex)
                {
                    CheckNeighbours(neighbour);
                }
            }
        }
    }

	void ButtonClicked (GameObject target, MouseEventType type)
	{
        if (type == MouseEventType.LEFT_PRESSED && canClick)
        {
            canClick = false;
            // Getting the index of the target button
            int index = System.Array.IndexOf(buttons, target);

            if (DoSound != null)
            {
                DoSound(2);
            }

            // Button 0 turns the grid +90 degrees about z and any other button turns it -90,
            // counted from the current euler z. The slide starts only after the bounce ends.
            if (index == 0)
            {
                canClick = false;
                grid.transform.DORotate(new Vector3(0, 0, grid.transform.rotation.eulerAngles.z + 90f), rotateSpeed).SetEase(Ease.OutBounce).OnComplete(MoveSmileyFacesAfterGridRotate);
            }
            else
            {
                canClick = false;
                grid.transform.DORotate(new Vector3(0, 0, grid.transform.rotation.eulerAngles.z - 90f), rotateSpeed).SetEase(Ease.OutBounce).OnComplete(MoveSmileyFacesAfterGridRotate);
            }
        }
	}

    void MoveSmileyFacesAfterGridRotate()
    {
        // Matches the angle to within one degree of a right angle. Unity reports eulerAngles.z in
        // 0 to 360, so 90.4 gives 1 and 270 gives 3.
        if ((grid.transform.rotation.eulerAngles.z >= -1f && grid.transform.rotation.eulerAngles.z <= 1f) || grid.transform.rotation.eulerAngles.z >= 359f)
        {
            gridPosition = 0;
        } 
        else if (grid.transform.rotation.eulerAngles.z >= 89f && grid.transform.rotation.eulerAngles.z <= 91f)
        {
            gridPosition = 1;
        }

        if (grid.transform.rotation.eulerAngles.z >= 179f && grid.transform.rotation.eulerAngles.z <= 181f)
        {
            gridPosition = 2;
        } 
        else if (grid.transform.rotation.eulerAngles.z >= 269f && grid.transform.rotation.eulerAngles.z <= 271f)
        {
            gridPosition = 3;
        }

        // Moving the sequences to their new empty parent tile if it is empty
        float timeToMoveTile = 0;
        // Longest slide of this pass; putQ waits this long before running.
        float biggestTimeToMove = 0;
        // Each case slides faces along one axis into the run of empty cells ahead of them. The
        // scan starts at the destination edge, so faces nearer that edge move first and the ones
        // behind stop right against them.
        switch (gridPosition)
        {
            // Angle 0: faces move toward higher i. Example: in a column of four cells with a face
            // at i=1 and cells 2 and 3 empty, k visits 2 and 3, so newI ends at 3.
            case 0:
                for (int i = grid.Length-1; i >= 0; i--)
                {
                    for (int j = grid[i].elements.Length-1; j >= 0; j--) {
                        if (grid[i][j].transform.childCount != 0)
                        {
                            Transform t = grid[i][j].transform.GetChild(0);
                            // Faces of type 0 never slide and block the faces behind them.
                            if (t.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0) {
                                int newI = i;
                                for (int k = i + 1; k < grid.Length; k++) {
                                    if (grid[k][j].transform.childCount > 0)
                                    {
                                        break;
                                    }
                                    newI++;
                                }
                                if (newI > i)
                                {
                                    // Setting parent keeps the world position, so localPosition
                                    // becomes the offset to the new cell and the tween below
                                    // carries the face into place. x is updated so CheckNeighbours
                                    // sees the new cell.
                                    t.parent = grid[newI][j].transform;
                                    t.gameObject.GetComponent<ObjectController>().x = newI;

                                    timeToMoveTile = timeCalc.calcTime(t.localPosition, Vector3.zero);

                                    if (timeToMoveTile > biggestTimeToMove)
                                    {
                                        biggestTimeToMove = timeToMoveTile;
                                    }

                                    t.DOLocalMove(Vector3.zero, timeToMoveTile).SetEase(Ease.InQuad);
                                }
                            }
                        }
                    }
                }
                break;
            // Angle 90: faces move toward lower j, scanning columns from 0 upward.
            case 1:
                for (int j = 0; j < grid[0].elements.Length; j++) {
                    for (int i = 0; i < grid.Length; i++)
                    {
                        if (grid[i][j].transform.childCount != 0)
                        {
                            Transform t = grid[i][j].transform.GetChild(0);
                            if (t.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0) {
                                int newJ = j;
                                for (int k = j - 1; k >= 0; k--) {
                                    if (grid[i][k].transform.childCount > 0)
                                    {
                                        break;
                                    }
                                    newJ--;
                                }
                                if (newJ < j)
                                {
                                    t.parent = grid[i][newJ].transform;
                                    t.gameObject.GetComponent<ObjectController>().y = newJ;

                                    timeToMoveTile = timeCalc.calcTime(t.localPosition, Vector3.zero);

                                    if (timeToMoveTile > biggestTimeToMove)
                                    {
                                        biggestTimeToMove = timeToMoveTile;
                                    }

                                    t.DOLocalMove(Vector3.zero, timeToMoveTile).SetEase(Ease.InQuad);
                                }
                            }
                        }
                    }
                }
                break;
            // Angle 180: faces move toward lower i, scanning rows from 0 upward.
            case 2:
                for (int i = 0; i < grid.Length; i++)
                {
                    for (int j = grid[i].elements.Length-1; j >= 0; j--) {
                        if (grid[i][j].transform.childCount != 0)
                        {
                            Transform t = grid[i][j].transform.GetChild(0);
                            if (t.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0) {
                                int newI = i;
                                for (int k = i - 1; k >= 0; k--) {
                                    if (grid[k][j].transform.childCount > 0) {
                                        break;
                                    }
                                    newI--;
                                }
                                if (newI < i) {
                                    t.parent = grid[newI][j].transform;
                                    t.gameObject.GetComponent<ObjectController>().x = newI;

                                    timeToMoveTile = timeCalc.calcTime(t.localPosition, Vector3.zero);

                                    if (timeToMoveTile > biggestTimeToMove)
                                    {
                                        biggestTimeToMove = timeToMoveTile;
                                    }

                                    t.DOLocalMove(Vector3.zero, timeToMoveTile).SetEase(Ease.InQuad);
                                }
                            }
                        }
                    }
                }
                break;
            // Angle 270: faces move toward higher j, scanning columns from the last one down.
            case 3:
                    for (int j = grid[0].elements.Length-1; j >= 0; j--){
                    for (int i = 0; i < grid.Length; i++)
                    {
                        if (grid[i][j].transform.childCount != 0)
                        {
                            Transform t = grid[i][j].transform.GetChild(0);
                            if (t.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0) {
                                int newJ = j;
                                for (int k = j + 1; k < grid[0].elements.Length; k++) {
                                    if (grid[i][k].transform.childCount > 0)
                                    {
                                        break;
                                    }
                                    newJ++;
                                }
                                if (newJ > j)
                                {
                                    t.parent = grid[i][newJ].transform;
                                    t.gameObject.GetComponent<ObjectController>().y = newJ;

                                    timeToMoveTile = timeCalc.calcTime(t.localPosition, Vector3.zero);

                                    if (timeToMoveTile > biggestTimeToMove)
                                    {
                                        biggestTimeToMove = timeToMoveTile;
                                    }

                                    t.DOLocalMove(Vector3.zero, timeToMoveTile).SetEase(Ease.InQuad);
                                }
                            }
                        }
                    }
                }
                break;
        }

        // putQ runs once the longest slide has had time to finish; with no slide the delay is 0.
        Invoke("putQ", biggestTimeToMove);

    }

    /// <summary>
    /// Reports completion with 0, which RotateGridPoperLevelManager treats as a move to the next
    /// level.
    /// </summary>
    void ChangeLevel()
    {

        if (LevelDone != null)
        {
            LevelDone(0);
        }
    }

}
