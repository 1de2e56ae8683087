/*
 * Finds grid paths with A* over a node grid that mirrors the game board's cell array. Init builds
 * one ANode per cell, all unwalkable. ClearData then sets each node's walkability from the board's
 * cell contents and clears parent links, which readies the grid for CalcPath. CalcPath repeatedly
 * expands the open node with the lowest F across eight neighbours, checks that a size×size
 * footprint fits at each candidate, and returns the route traced back through ParentNode links.
 * Nodes live on the shared Board, so costs, parents and walkability changes made during one search
 * stay on them afterward. In debug mode the Fire2 button runs a test search, and gizmos draw the
 * grid and its result.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// A grid cell as the search sees it: its coordinates, whether it may be entered, and the cost
/// values and parent link that CalcPath overwrites on each search.
/// </summary>
public class ANode
{   
    public bool IsWalkable;

    public int LocX = -1;
    public int LocY = -1;

    /// <summary>
    /// G is the path length from the start through ParentNode, H is the straight-line distance to
    /// the target, and F is their sum, which CalcPath sorts the open list by.
    /// </summary>
    public float G;
    public float H;
    public float F;

    public ANode ParentNode;
    public NodeState State;

    public enum NodeState
    {
        Untested,
        Open,
        Closed
    }

    public ANode(int x, int y, bool walkable)
    {
        LocX = x;
        LocY = y;
        this.IsWalkable = walkable;
        ParentNode = null;
        G = H = F = 0;
    }

    /// <summary>
    /// Needs ParentNode set first; CalcPath assigns it just before calling this. G adds the
    /// Euclidean step to the parent's G, so a straight step adds 1 and a diagonal adds about 1.414.
    /// Example: parent at (2,2) with G 3, this node at (3,3), end at (6,7): G = 3 + 1.414 = 4.414,
    /// H = sqrt(9 + 16) = 5, F = 9.414.
    /// </summary>
    public void Calculate (ANode end) 
	{
        if (ParentNode == null)
            Debug.LogError("ANode Error 1 ParentNode is null");
        G = ParentNode.G + Mathf.Sqrt(Mathf.Pow(LocX - ParentNode.LocX, 2) + Mathf.Pow(LocY - ParentNode.LocY, 2));
        H = Mathf.Sqrt(Mathf.Pow(LocX - end.LocX, 2) + Mathf.Pow(LocY - end.LocY, 2));
        F = G + H;
    }

    /// <summary>
    /// Returns the step cost through the given parent without storing it, and 0 for no parent.
    /// </summary>
    public float GetCalculateG(ANode parent)
    {
        if (parent == null)
            return 0;
        // Uses the same step formula as Calculate, so CalcPath can compare this with the stored G
        // before it replaces the parent.
        return parent.G + Mathf.Sqrt(Mathf.Pow(LocX - parent.LocX, 2) + Mathf.Pow(LocY - parent.LocY, 2));
    }

    public override string ToString()
    {
        return LocX.ToString() + " " + LocY.ToString();
    }
}

public class AStar : MonoBehaviourSingleton<AStar>
{  
    /// <summary>
    /// Indexed [x, y] with the board's dimensions; getNode checks against width and height before
    /// indexing.
    /// </summary>
    public ANode[,] Board;
    int width;
    int height;

    GameLogic gameLogic;
    /// <summary>
    /// Set once Init has built Board; the gizmo drawing waits on it so it does not read Board
    /// before Board exists.
    /// </summary>
    bool wasInit;
    public bool debug;
	
	/// <summary>
	/// Every node starts unwalkable, so searches reach nothing until ClearData has copied
	/// walkability from the board.
	/// </summary>
	public void Init(GameLogic gl)
    {
        gameLogic = gl;
        Cell[,] cells = gl.BoardArr;
        Board = new ANode[cells.GetLength(0), cells.GetLength(1)];
        width = cells.GetLength(0);
        height = cells.GetLength(1);

        for (int i = 0; i < Board.GetLength(0); i++)
        {
            for (int l = 0; l < Board.GetLength(1); l++)
            {
                Board[i, l] = new ANode(i,l,false);
            }
        }
        wasInit = true;
    }

    private void Update()
    {
        if (debug && Input.GetButtonDown("Fire2"))
        {
            // Converts the mouse position to cell coordinates. It offsets from the field anchor,
            // divides by the cell width and negates y because rows are drawn downward. Adding 0.5
            // before the int cast rounds to the nearest cell: x 2.6 becomes 3.1 and then 3.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - GameLogic.FIELD_ANCHOR;
            pos = pos / Declarations.WIDTH_CELL;
            pos.x = Mathf.Max(0, pos.x);
            pos.y = Mathf.Max(0, -pos.y);
            pos += Vector3.one * 0.5f; 
            // Searches from cell (2,2) with a 2×2 footprint, with the target clamped to the last
            // column and row; the result is kept for OnDrawGizmos.
            testNodes =  CalcPath(2, 2, Mathf.Min((int)pos.x, width - 1), Mathf.Min((int)pos.y, height - 1), 2);
            Debug.Log(pos);
        }
    }

    private void OnDrawGizmos()
    {
        if (debug && wasInit)
        {
            for (int i = 0; i < Board.GetLength(0); i++)
            {
                for (int l = 0; l < Board.GetLength(1); l++)
                {
                    // Green marks walkable nodes and red marks blocked ones, each drawn at the
                    // same anchor-plus-cell-width position that the debug click inverts.
                    Gizmos.color = Board[i, l].IsWalkable ? Color.green : Color.red;
                    Gizmos.DrawSphere(GameLogic.FIELD_ANCHOR + new Vector3(i * Declarations.WIDTH_CELL, -l * Declarations.WIDTH_CELL, 0f), 0.25f);
                }
            }

            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = -1;
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(mousePos, 0.5f);

            // Blue spheres show the last test path, which does not include the start cell because
            // CalcPath leaves it out.
            foreach (var node in testNodes)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(GameLogic.FIELD_ANCHOR + new Vector3(node.LocX * Declarations.WIDTH_CELL, -node.LocY * Declarations.WIDTH_CELL, 0f), 0.6f);
            }
        }
    }

    /// <summary>
    /// Holds the most recent debug path; it starts empty so the gizmo loop can iterate before the
    /// first click.
    /// </summary>
    List<ANode> testNodes = new List<ANode>();

    /// <summary>
    /// Returns nodes ordered from the reached goal back toward the start, without the start itself,
    /// or an empty list when no goal is reached. With size 1 or less, only the exact end node
    /// counts as the goal; larger sizes also accept a ring of cells around the end.
    /// </summary>
    public List<ANode> CalcPath(int startX, int startY, int endX, int endY, int size = -1)
    {
        List<ANode> path = new List<ANode>();
        ANode startNode = Board[startX, startY];
        ANode endNode = Board[endX, endY];

        bool isPathFinded = false;
        List<ANode> openList = new List<ANode>();
        List<ANode> closedList = new List<ANode>();
        List<ANode> enablePoints = new List<ANode>();

        if (size > 1)
        {
            // Forces every cell of the start footprint walkable on the shared Board so the mover's
            // own cells do not block it; this persists until the next ClearData.
            for (int l = 0; l < size; l++)
            {
                for (int k = 0; k < size; k++)
                {
                    var n = getNode(startX + l, startY + k, true);
                    if (n == null)
                        Board[startX + l, startY + k] = new ANode(startX + l, startY + k, true);
                    else if (!n.IsWalkable)
                        n.IsWalkable = true;
                }
            }

            // Anchor positions where a 2×2 footprint, which extends toward +x and +y from its
            // anchor, touches the end cell from the left or from above, corners included. Only
            // in-range walkable cells are added.
            if (size == 2)
            {
                var n = getNode(endX - 2, endY, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 2, endY - 1, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 2, endY - 2, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);
                n = getNode(endX - 2, endY + 1, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);
                n = getNode(endX - 1, endY - 2, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);
                n = getNode(endX, endY - 2, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);
                n = getNode(endX + 1, endY - 2, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);
            }

            // Same idea for a 3×3 footprint, with the anchors three cells out.
            if (size == 3)
            {
                var n = getNode(endX - 3, endY, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 3, endY - 1, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 3, endY - 2, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 3, endY - 3, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 3, endY + 1, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 2, endY - 3, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 2, endY + 1, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX - 1, endY - 3, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX, endY - 3, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX + 1, endY - 3, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);

                n = getNode(endX + 1, endY - 2, false);
                if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                    enablePoints.Add(n);
            }

            // Adds the eight cells around the end. (l,k) takes (0,1), (1,0) and (1,1) with all
            // four sign combinations; (0,1), for example, yields (endX, endY-1) twice and (endX,
            // endY+1) twice, so the Contains check keeps each cell once.
            for (int l = 0; l < 2; l++)
            {
                for (int k = 0; k < 2; k++)
                {
                    if (l == 0 && k == 0) continue;
                    var n = getNode(endX - l, endY - k, false);
                    if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                        enablePoints.Add(n);

                    n = getNode(endX + l, endY - k, false);
                    if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                        enablePoints.Add(n);

                    n = getNode(endX + l, endY + k, false);
                    if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                        enablePoints.Add(n);
                    n = getNode(endX - l, endY + k, false);
                    if (n != null && n.IsWalkable && !enablePoints.Contains(n))
                        enablePoints.Add(n);
                }
            }
        }

        int step = 1000;
        openList.Add(startNode);
        // Runs while the open list has nodes; it leaves early once a goal is taken from it.
        while(openList.Count > 0 || step < 1000)
        {
            // Sorting by F on each pass puts the cheapest candidate first; nodes with equal F have
            // no set order because List.Sort is not stable.
            openList.Sort(delegate (ANode node1, ANode node2){
                return node1.F.CompareTo(node2.F);
            });

            ANode best = openList[0];
            closedList.Add(best);
            openList.Remove(best);

            // With a footprint, reaching any ring cell counts; endNode is replaced by that cell so
            // the backtrace starts there.
            if (best == endNode || (size > 1 && enablePoints.Contains(best)))
            {
                endNode = best;
                isPathFinded = true;
                break;
            }

            List<ANode> neighbors = getNeighbors(best.LocX, best.LocY);
            for (int i = 0; i < neighbors.Count; i++)
            {
                if(closedList.Contains(neighbors[i]) || !neighbors[i].IsWalkable)
                    continue;

                // Checks every cell of the size×size footprint anchored at the neighbour. getNode
                // returns null for both out-of-range and blocked cells, so one test rejects
                // either; the anchor itself was checked above.
                bool isCanWalkSize = true;
                if (size > 1)
                {
                    for (int l = 0; l < size; l++)
                    {
                        for (int k = 0; k < size; k++)
                        {
                            if (l == 0 && k == 0) continue;
                            var n = getNode(neighbors[i].LocX + l, neighbors[i].LocY + k);
                            if (n == null || !n.IsWalkable)
                            {
                                isCanWalkSize = false;
                                break;
                            }
                        }

                        if (!isCanWalkSize)
                            break;
                    }
                }

                if (!isCanWalkSize)
                    continue;


                // A new node takes best as its parent and gets fresh costs. A node already open
                // switches parent only when the path through best is shorter, and it keeps its H.
                if (!openList.Contains(neighbors[i]))
                {
                    openList.Add(neighbors[i]);
                    neighbors[i].ParentNode = best;
                    neighbors[i].Calculate(endNode);
                }
                else
                {
                    float calcG = neighbors[i].GetCalculateG(best);
                    if (calcG < neighbors[i].G)
                    {
                        neighbors[i].ParentNode = best;
                        neighbors[i].G = calcG;
                        neighbors[i].F = neighbors[i].G + neighbors[i].H;
                    }
                }
            }
            step++;
        }

        if(isPathFinded)
        {
            int maxLoop = 300;
            // Follows ParentNode links from the goal and stops at the node with no parent, the
            // start, which is not added; maxLoop caps the walk at 300 nodes. Example: start (2,2)
            // -> (3,3) -> (4,3) gives [(4,3), (3,3)].
            for (ANode node = endNode; node != null && node.ParentNode != null && maxLoop > 0; node = node.ParentNode, maxLoop--)
            {
                path.Add(node);
            }
        }
        return path;
    }

    /// <summary>
    /// Returns up to eight surrounding cells, diagonals included, leaving out any that are off the
    /// board or blocked.
    /// </summary>
    private List<ANode> getNeighbors(int x, int y)
    {
        List<ANode> retList = new List<ANode>();
        var node = getNode(x - 1, y + 1);
        if (node != null)
            retList.Add(node);

        node = getNode(x, y + 1);
        if (node != null)
            retList.Add(node);

        node = getNode(x + 1, y + 1);
        if (node != null)
            retList.Add(node);

        node = getNode(x - 1, y);
        if (node != null)
            retList.Add(node);

        node = getNode(x + 1, y);
        if (node != null)
            retList.Add(node);

        node = getNode(x - 1, y - 1);
        if (node != null)
            retList.Add(node);

        node = getNode(x, y - 1);
        if (node != null)
            retList.Add(node);

        node = getNode(x + 1, y - 1);
        if (node != null)
            retList.Add(node);

        return retList;
    }

    /// <summary>
    /// Returns null outside the board. Blocked nodes also give null unless forceReturn is set,
    /// which lets CalcPath reach blocked start cells so it can unblock them.
    /// </summary>
    private ANode getNode(int x, int y, bool forceReturn = false)
    {
        if (x < 0 || x >= width)
            return null;
        if (y < 0 || y >= height)
            return null;

        var node = Board[x, y];
        if (!node.IsWalkable && !forceReturn)
            return null;

        return node;
    }

    /// <summary>
    /// Needs Init first, since it reads gameLogic and writes existing nodes. Empty cells become
    /// walkable. Enemies, the listed obstacle types, cells with a mine effect or chimera burn, and
    /// ghost-locked cells become blocked. Anything else is walkable.
    /// </summary>
    public void ClearData()
    {
        Cell[,] cells = gameLogic.BoardArr;
        for (int i = 0; i < Board.GetLength(0); i++)
        {
            for (int l = 0; l < Board.GetLength(1); l++)
            {
                var cell = cells[i, l];
                if (cell == null)
                {
                    Board[i, l].IsWalkable = true;
                }
                else if(cell.Type == Cell.TYPE.T_ENEMY)
                {
                    Board[i, l].IsWalkable = false;
                }
                else if(
                    cell.Type == Cell.TYPE.T_HOLE ||
                    cell.Type == Cell.TYPE.T_WALL ||
                    cell.Type == Cell.TYPE.T_DOOR ||
                    cell.Type == Cell.TYPE.T_CHEST ||
                    cell.Type == Cell.TYPE.T_TORCH ||
                    cell.Type == Cell.TYPE.T_STONE_BOMB ||
                    cell.Type == Cell.TYPE.T_GENERATOR ||
                    cell.Type == Cell.TYPE.T_DEAD_MAN ||
                    cell.mineEffect != null ||
                    cell.Type == Cell.TYPE.T_LEVER ||
                    cell.Type == Cell.TYPE.T_TELEPORT ||
                    cell.chimeraBurn)
                {
                    Board[i, l].IsWalkable = false;
                }
                else if(cell.isGhostLock)
                {
                    Board[i, l].IsWalkable = false;
                }
                else
                    Board[i, l].IsWalkable = true;

                // Clearing parents leaves the start node with no parent, and that ends the
                // backtrace in CalcPath.
                Board[i, l].ParentNode = null;
            }
        }
    }
}
