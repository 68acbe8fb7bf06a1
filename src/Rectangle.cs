/*
 * Grid rectangle for rooms and corridors, with left and top inclusive and right and bottom
 * exclusive. The four-argument constructor registers itself in DungeonGenerator.instance as node 1
 * and as a room, the bool one does so only when isCreate is true, and the id one registers only a
 * node with that id. Add and Minus build union and intersection boxes without registering. GetDoor
 * reads matrixBlock around the rectangle to fill listDoor, direction and gateIndex, and CanReplace
 * reads those, so GetDoor must run first.
 */
using UnityEngine;

public class Rectangle  {
    public int x=0, y=0;
    public int width = 0, height = 0;
    public int top = 0, left = 0, right = 0, bottom = 0;
    public System.Collections.Generic.List<Point> listDoor;
    public bool isCloseRoom;
    /// <summary>
    /// Stays -45 when GetDoor finds no door; otherwise it is 90, -90, 0 or 180 for a door at lower
    /// x, higher x, higher y or lower y.
    /// </summary>
    public int direction=-45;  
    /// <summary>
    /// Stays 10 unless a door sits beside the first or last row (1, 2) or the first or last column
    /// (3, 4).
    /// </summary>
    public int gateIndex = 10;
    public Rectangle(int X, int Y, int W, int H)
    {
        x = X;
        y = Y;
        width = W;
        height = H;
        top = y;
        left = x;
        right = x + W;
        bottom = top + H;
        DungeonGenerator.instance.AddNode(this,1);
        DungeonGenerator.instance.listRoom.Add(this);
        // Integer Range gives 0..999, so about 40 percent of rooms are closed.
        isCloseRoom=UnityEngine.Random.Range(0,1000)<400;
    }
    public Rectangle(int X, int Y, int W, int H,bool isCreate)
    {
        x = X;
        y = Y;
        width = W;
        height = H;
        top = y;
        left = x;
        right = x + W;
        bottom = top + H;
        if(isCreate)
        {
            DungeonGenerator.instance.AddNode(this,1);
            DungeonGenerator.instance.listRoom.Add(this);
            isCloseRoom=UnityEngine.Random.Range(0,1000)<400;
        }
    }
    public Rectangle(int X, int Y, int W, int H, int id)
    {
        x = X;
        y = Y;
        width = W;
        height = H;
        top = y;
        left = x;
        right = x + W;
        bottom = top + H;
        DungeonGenerator.instance.AddNode(this, id);
    }
    public void GetDoor()
    {
        // Each call rebuilds the door list; with several doors, the last one in scan order (x
        // outer, y inner) sets direction and gateIndex.
        listDoor = new System.Collections.Generic.List<Point>();
        Block[][] matrix = DungeonGenerator.instance.matrixBlock;
        for (int i = left; i < right; i++)
        {
            for (int j = top; j < bottom; j++)
            {
                // The neighbour reads at i-1, i+1, j-1 and j+1 need a one-cell margin between the
                // rectangle and the grid edge.
                if (matrix[i - 1][j] != null&& matrix[i - 1][j].tag == "door")
                {
                    listDoor.Add(new Point(i - 1, j));
                    direction = 90;
                    // Example: with left 5 and top 3, a door at (4, 3) is found at i 5, j 3,
                    // giving direction 90 and gateIndex 1; a door beside a middle row leaves
                    // gateIndex as it was.
                    if (j == top)
                    {
                        gateIndex = 1;
                    }
                    else if (j == bottom - 1)
                    {
                        gateIndex = 2;
                    }

                }
                if (matrix[i + 1][j] != null && matrix[i + 1][j].tag == "door")
                {
                    listDoor.Add(new Point(i + 1, j));
                    direction = -90;
                    if (j == top)
                    {
                        gateIndex = 1;
                    }
                    else if (j == bottom - 1)
                    {
                        gateIndex = 2;
                    }
                }
                if (matrix[i][j + 1] != null && matrix[i][j + 1].tag == "door")
                {
                    listDoor.Add(new Point(i, j + 1));
                    direction = 0;
                    if (i == left)
                    {
                        gateIndex = 3;
                    }
                    else if (i == right - 1)
                    {
                        gateIndex = 4;
                    }
                }
                if (matrix[i][j - 1] != null && matrix[i][j - 1].tag == "door")
                {
                    listDoor.Add(new Point(i, j - 1));
                    direction = 180;
                    if (i == left)
                    {
                        gateIndex = 3;
                    }
                    else if (i == right - 1)
                    {
                        gateIndex = 4;
                    }
                }
            }
        }
    }
    public bool IsContain(Point pos)
    {
        // Half-open test: a point on the right or bottom edge is outside.
        if (pos.x >= left&& pos.x<right&&pos.y>=top&&pos.y<bottom)
        {
            return true;
        }
        return false;
    }
    public int GetSpace()
    {
        return (right - left) * (bottom - top);
    }
    //Gộp nha
    public static Rectangle Add(Rectangle a, Rectangle b)
    {
        // Bounding box: (0,0,4,4) and (6,2,3,5) give left 0, top 0, right 9, bottom 7, so the
        // union is 9 by 7.
        int left = Mathf.Min(a.left, b.left);
        int top = Mathf.Min(a.top, b.top);
        int right = Mathf.Max(a.right, b.right);
        int bottom = Mathf.Max(a.bottom, b.bottom);
        return new Rectangle(left, top, right - left, bottom - top, false);
    }
    //Lấy phần giao nhau
    public static Rectangle Minus(Rectangle a, Rectangle b)
    {
        int left = Mathf.Max(a.left, b.left);
        int top = Mathf.Max(a.top, b.top);
        int right = Mathf.Min(a.right, b.right);
        int bottom = Mathf.Min(a.bottom, b.bottom);
        // Rectangles that only touch have right equal to left, which gives null.
        if (left < right && top < bottom)
        {
            return new Rectangle(left, top, right - left, bottom - top, false);
        }
        return null;
    }
    /// <summary>
    /// Returns false when there is no door, or when any checked cell beyond a side without the door
    /// is nonzero in matrix.
    /// </summary>
    public bool CanReplace()
    {
        if(listDoor.Count>0)
        {
            switch (direction)
            {
                    //door ben trai
                case 90:
                    // In x loops y is the field y (top), and in y loops x is the field x (left);
                    // here that checks (right, top), (right+1, top), (left, top-1), (left, top-2),
                    // (left, bottom) and (left, bottom+1).
                    for (int x = right; x < right + 2; x++)
                    {
						// Indices of 0 or below, and at or past MAX_SIZE, are skipped, so cells
						// off the grid never fail the test.
						if (x < DungeonGenerator.MAX_SIZE && x > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int y = top - 1; y > top - 3; y--)
                    {
						if (y < DungeonGenerator.MAX_SIZE && y > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int y = bottom; y < bottom + 2; y++)
                    {
						if (y < DungeonGenerator.MAX_SIZE && y > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    break;
                    //door ben phai
                case -90:
                    // Door at higher x: checks the two cells left of the rectangle, plus above and
                    // below.
                    for (int x = left - 1; x > left - 3; x--)
                    {
						if (x < DungeonGenerator.MAX_SIZE && x > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int y = top - 1; y > top - 3; y--)
                    {
						if (y < DungeonGenerator.MAX_SIZE && y > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int y = bottom; y < bottom + 2; y++)
                    {
						if (y < DungeonGenerator.MAX_SIZE && y > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    break;
                // Door at higher y: checks both sides and the two rows above.
                case 0:
                    for (int x = right; x < right + 2; x++)
                    {
						if (x < DungeonGenerator.MAX_SIZE && x > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int x = left - 1; x > left - 3; x--)
                    {
						if (x < DungeonGenerator.MAX_SIZE && x > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int y = top - 1; y > top - 3; y--)
                    {
						if (y < DungeonGenerator.MAX_SIZE && y > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    break;
                // Door at lower y: checks both sides and the two rows below.
                case 180:
                    for (int x = right; x < right + 2; x++)
                    {
						if (x < DungeonGenerator.MAX_SIZE && x > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int x = left - 1; x > left - 3; x--)
                    {
						if (x < DungeonGenerator.MAX_SIZE && x > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    for (int y = bottom; y < bottom + 2; y++)
                    {
						if (y < DungeonGenerator.MAX_SIZE && y > 0 && DungeonGenerator.instance.matrix[x][y] != 0)
                            return false;
                    }
                    break;
            }
        }
        else
        {
                return false;
        }
        return true;
    }
}
