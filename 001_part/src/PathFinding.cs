using System.Collections.Generic;

/// <summary>
/// A* search over one walk grid of a restaurant map (indexed [x, y]; Global.Road is open, any other
/// value is closed). Steps go to the 8 neighbours, a diagonal only when both cells beside it are
/// open, so the straight line between two cell centres of a path never crosses a closed cell.
/// The start and end cells are always enterable (a stove, hatch or seat may itself be closed).
/// </summary>
public class PathFinding
{
    const int STRAIGHT = 10;
    const int DIAGONAL = 14;
    static readonly int[] stepX = { 1, -1, 0, 0, 1, 1, -1, -1 };
    static readonly int[] stepY = { 0, 0, 1, -1, 1, -1, 1, -1 };

    private raltavioGameObjectMap map;
    private int[,] grid;
    private int width;
    private int height;

    // Per-cell search state, indexed x + y * width. A cell belongs to the current search only when
    // its mark equals searchId, so nothing has to be cleared between searches.
    private int[] mark;
    private int[] gCost;
    private int[] fCost;
    private int[] parent;
    private int[] heapPos;      // position in the open heap, -1 once closed
    private int[] ownHeap;
    private int searchId;

    public PathFinding(raltavioGameObjectMap InMap, ref int[,] InGrid)
    {
        map = InMap;
        grid = InGrid;
        width = grid.GetLength(0);
        height = grid.GetLength(1);
        int cells = width * height;
        mark = new int[cells];
        gCost = new int[cells];
        fCost = new int[cells];
        parent = new int[cells];
        heapPos = new int[cells];
    }

    /// <summary>
    /// The cells from the start to the cell before the end, the start on top (Pop gives the start
    /// first); the caller adds the end itself. Null when no way leads there.
    /// </summary>
    public Stack<Point> AStarFinding(int InStartX, int InStartY, int InEndX, int InEndY)
    {
        if (!Inside(InStartX, InStartY) || !Inside(InEndX, InEndY))
        {
            return null;
        }
        int start = InStartX + InStartY * width;
        int end = InEndX + InEndY * width;
        int[] heap = OpenList();
        int heapCount = 0;
        searchId++;

        Reach(heap, ref heapCount, start, 0, Heuristic(InStartX, InStartY, InEndX, InEndY), -1);

        while (heapCount > 0)
        {
            int current = Pop(heap, ref heapCount);
            if (current == end)
            {
                Stack<Point> path = new Stack<Point>();
                for (int c = parent[end]; c != -1; c = parent[c])
                {
                    path.Push(new Point(c % width, c / width));
                }
                return path;
            }
            int cx = current % width;
            int cy = current / width;
            for (int i = 0; i < 8; i++)
            {
                int nx = cx + stepX[i];
                int ny = cy + stepY[i];
                if (!Inside(nx, ny))
                {
                    continue;
                }
                int next = nx + ny * width;
                if (next != end && grid[nx, ny] != Global.Road)
                {
                    continue;
                }
                if (i > 3 && (grid[nx, cy] != Global.Road || grid[cx, ny] != Global.Road))
                {
                    continue;   // no cutting past the corner of a closed cell
                }
                int g = gCost[current] + (i > 3 ? DIAGONAL : STRAIGHT);
                if (mark[next] != searchId)
                {
                    Reach(heap, ref heapCount, next, g, Heuristic(nx, ny, InEndX, InEndY), current);
                }
                else if (heapPos[next] >= 0 && g < gCost[next])
                {
                    fCost[next] += g - gCost[next];
                    gCost[next] = g;
                    parent[next] = current;
                    SiftUp(heap, heapPos[next]);
                }
            }
        }
        return null;
    }

    private bool Inside(int x, int y)
    {
        return x > -1 && x < width && y > -1 && y < height;
    }

    private static int Heuristic(int x, int y, int ex, int ey)
    {
        int dx = x > ex ? x - ex : ex - x;
        int dy = y > ey ? y - ey : ey - y;
        return dx < dy ? DIAGONAL * dx + STRAIGHT * (dy - dx) : DIAGONAL * dy + STRAIGHT * (dx - dy);
    }

    /// <summary>
    /// The map's open list (one slot per restaurant cell) holds the binary heap; each cell enters it
    /// at most once per search, so it always fits.
    /// </summary>
    private int[] OpenList()
    {
        int[] list = map != null ? map.pfOpenList : null;
        if (list != null && list.Length >= mark.Length)
        {
            return list;
        }
        if (ownHeap == null)
        {
            ownHeap = new int[mark.Length];
        }
        return ownHeap;
    }

    // The search reaches cell for the first time (from -1: the start).
    private void Reach(int[] heap, ref int count, int cell, int g, int h, int from)
    {
        mark[cell] = searchId;
        gCost[cell] = g;
        fCost[cell] = g + h;
        parent[cell] = from;
        Push(heap, ref count, cell);
    }

    private void Push(int[] heap, ref int count, int cell)
    {
        Put(heap, count, cell);
        count++;
        SiftUp(heap, count - 1);
    }

    private int Pop(int[] heap, ref int count)
    {
        int top = heap[0];
        heapPos[top] = -1;
        count--;
        if (count > 0)
        {
            Put(heap, 0, heap[count]);
            SiftDown(heap, count, 0);
        }
        return top;
    }

    private void SiftUp(int[] heap, int i)
    {
        int cell = heap[i];
        while (i > 0)
        {
            int up = (i - 1) / 2;
            if (fCost[heap[up]] <= fCost[cell])
            {
                break;
            }
            Put(heap, i, heap[up]);
            i = up;
        }
        Put(heap, i, cell);
    }

    private void SiftDown(int[] heap, int count, int i)
    {
        int cell = heap[i];
        while (true)
        {
            int child = 2 * i + 1;
            if (child >= count)
            {
                break;
            }
            if (child + 1 < count && fCost[heap[child + 1]] < fCost[heap[child]])
            {
                child++;
            }
            if (fCost[heap[child]] >= fCost[cell])
            {
                break;
            }
            Put(heap, i, heap[child]);
            i = child;
        }
        Put(heap, i, cell);
    }

    private void Put(int[] heap, int i, int cell)
    {
        heap[i] = cell;
        heapPos[cell] = i;
    }
}
