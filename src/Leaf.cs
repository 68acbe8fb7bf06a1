/*
 * Builds a dungeon by binary space partitioning. split cuts a leaf into two children along one
 * axis, and createRooms recurses down the tree, placing a random room in most leaves and then
 * cutting corridors between each pair of finished children. Rooms and halls are Rectangles whose
 * constructors write into DungeonGenerator.instance, so rooms must exist before createHall scans
 * its matrix for them. The static road id and skip counter carry over between leaves and are reset
 * by Init before each new dungeon.
 */
using UnityEngine;

public class Leaf
{
    public enum SPLIT_DIRECTION { HORIZONTAL, VETICAL, NONE };
    private const int MIN_LEAF_SIZE = 5;
    public int x = 0, y = 0, width = 0, height = 0;
    public Leaf leftChild;
    public Leaf rightChild;
    public Rectangle room;
    public System.Collections.Generic.List<Rectangle> halls;
    /// <summary>
    /// Id stamped on each connected pair's hall cells; starts at 10 and goes up after each
    /// createHall call that gets two rooms.
    /// </summary>
    private static int roadId=10;
    SPLIT_DIRECTION direct;
    Point splitPoint;
    /// <summary>
    /// Counts leaves left without a room since Init; once it reaches three, every later leaf gets
    /// one.
    /// </summary>
    private static int skippedRoomCount;
    public Leaf(int X, int Y, int Width, int Height)
    {
        x = X;
        y = Y;
        width = Width;
        height = Height;
        direct = SPLIT_DIRECTION.NONE;
    }
    public static void Init()
    {
        roadId = 10;
        skippedRoomCount = 0;
    }
    public bool split()
    {
        if (leftChild != null || rightChild != null)
            return false;
        // Integer Random.Range(0, 2) yields 0 or 1, so this is a coin flip, overridden below
        // unless one side is over twenty times the other.
        bool vertical = Random.Range(0, 2) > 0.5f; // true : chia theo chiều dọc, false : chia theo chiều ngang
        // The longer side is cut: width 20 and height 10 give ratio 0.5, so vertical is false and
        // the leaf splits into a left and right part.
        if (width > height && height / (float)width >= 0.05f)
        {
            vertical = false;
        }
        else if (height > width && width / (float)height >= 0.05f)
        {
            vertical = true;
        }
        int max = (vertical) ? height - MIN_LEAF_SIZE : width - MIN_LEAF_SIZE;

        // A side must be at least 11 cells to split; height 10 gives max 5, which is rejected.
        if (max <= MIN_LEAF_SIZE)
            return false;
        // Integer Range excludes max, so both children keep at least MIN_LEAF_SIZE cells; width 20
        // gives splitPos 5..14 and a right part of 6..15.
        int splitPos = Random.Range(MIN_LEAF_SIZE, max);
        if (vertical)
        {
            leftChild = new Leaf(x, y, width, splitPos);
            rightChild = new Leaf(x, y + splitPos, width, height - splitPos);
            direct = SPLIT_DIRECTION.VETICAL;
            splitPoint = new Point(x, y + splitPos);
        }
        else
        {
            leftChild = new Leaf(x, y, splitPos, height);
            rightChild = new Leaf(x + splitPos, y, width - splitPos, height);
            direct = SPLIT_DIRECTION.HORIZONTAL;
            splitPoint = new Point(x + splitPos, y);
        }
        return true;
    }
    public void createRooms()
    {
        if (leftChild != null || rightChild != null)
        {
            if (leftChild != null)
            {
                leftChild.createRooms();
            }
            if (rightChild != null)
            {
                rightChild.createRooms();
            }
            if (leftChild != null && rightChild != null)
            {
                createHall(leftChild.getRoom(), rightChild.getRoom());
            }
        }
        else
        {
            // Range(1, 1000) on ints gives 1..999, so about 85 percent of leaves get a room.
            float random = Random.Range(1, 1000);
            //Create room
            if (random< 850||skippedRoomCount>=3)
            {
                // The room keeps at least one cell of margin inside the leaf: width 10 with size 5
                // gives offset 1..3, so its right edge is at most 8.
                Point roomSize = new Point(Random.Range(2, width - 1), Random.Range(2, height - 1));
                Point roomPos = new Point(Random.Range(1, width - roomSize.x - 1), Random.Range(1, height - roomSize.y - 1));
                room = new Rectangle(x + roomPos.x, y + roomPos.y, roomSize.x, roomSize.y);
            }
            else
            {
                skippedRoomCount++;
            }
        }
    }
    /// <summary>
    /// Returns this leaf's room, else the bounding union of the rooms below it, or null when the
    /// subtree has none; the union uses isCreate false, so it is not registered as a room.
    /// </summary>
    private Rectangle getRoom()
    {
        if (room != null)
            return room;
        Rectangle lroom = null, rroom = null;
        if (leftChild != null)
        {
            lroom = leftChild.getRoom();
        }
        if (rightChild != null)
        {
            rroom = rightChild.getRoom();
        }
        if (lroom == null && rroom == null)
            return null;
        else if (rroom == null)
            return lroom;
        else if (lroom == null)
            return rroom;
        else
        {
            return Rectangle.Add(lroom, rroom);
        }
    }
    public void createHall(Rectangle l, Rectangle r)
    {
        int[][] matrix = DungeonGenerator.instance.matrix;
        // With no room on either side there is nothing to connect, and the road id is not
        // advanced.
        if (l == null || r == null)
            return;

        halls = new System.Collections.Generic.List<Rectangle>();
        switch (direct)
        {
            case SPLIT_DIRECTION.HORIZONTAL:
                // The hall row is picked inside the overlap of both rooms' vertical spans so one
                // straight hall can reach both.
                Point midPoint = new Point(splitPoint.x, Random.Range(Mathf.Max(l.top, r.top), Mathf.Min(l.bottom, r.bottom)));
                int begin=0, end=0;
                // Scans outward from the cut line along that row for the first nonzero cell on
                // each side; index 0 doubles as the not-found marker.
                for (int i = midPoint.x; i >= 0; i--)
                {
                    if (matrix[i][midPoint.y] > 0)
                    {
                        begin = i;
                        break;
                    }
                }
                for (int i = midPoint.x; i < DungeonGenerator.MAX_SIZE; i++)
                {
                    if (matrix[i][midPoint.y] > 0)
                    {
                        end = i;
                        break;
                    }
                }
                if (begin != 0 && end != 0)
                {
                    halls.Add(new Rectangle(begin, midPoint.y, end - begin, 1, roadId));
                }
                else
                {
                    // Otherwise a row is picked in each room, and three pieces are built: left
                    // room to the cut, cut to right room, and a connector along the cut joining
                    // the two rows.
                    int leftPost = Random.Range(l.top, l.bottom);
                    int rightPos = Random.Range(r.top, r.bottom);
                    for (int i = splitPoint.x; i >= 0; i--)
                    {
                        if (matrix[i][leftPost] > 0)
                        {
                            begin = i;
                            break;
                        }
                    }
                    for (int i = splitPoint.x; i < DungeonGenerator.MAX_SIZE; i++)
                    {
                        if (matrix[i][rightPos] > 0)
                        {
                            end = i;
                            break;
                        }
                    }
                    if (begin != 0 && end != 0)
                    {
                        halls.Add(new Rectangle(begin, leftPost, splitPoint.x - begin, 1, roadId));
                        halls.Add(new Rectangle(splitPoint.x, rightPos, end - splitPoint.x, 1, roadId));
                        // The +1 makes the connector cover both rows: rows 4 and 9 give y 4 and
                        // height 6, covering 4..9.
                        halls.Add(new Rectangle(splitPoint.x, Mathf.Min(rightPos, leftPost), 1, Mathf.Abs(rightPos - leftPost) + 1, roadId));
                    }
                }
                break;
            case SPLIT_DIRECTION.VETICAL:
                // Same scheme with the axes swapped: the hall column comes from the horizontal
                // overlap, and the scans run along y.
                midPoint = new Point(Random.Range(Mathf.Max(l.left, r.left), Mathf.Min(l.right, r.right)), splitPoint.y);
                begin = 0;
                end = 0;
                for (int i = midPoint.y; i >= 0; i--)
                {
                    if (matrix[midPoint.x][i] > 0)
                    {
                        begin = i;
                        break;
                    }
                }
                for (int i = midPoint.y; i < DungeonGenerator.MAX_SIZE; i++)
                {
                    if (matrix[midPoint.x][i] > 0)
                    {
                        end = i;
                        break;
                    }
                }
                if (begin != 0 && end != 0)
                {
                    halls.Add(new Rectangle(midPoint.x, begin, 1, end - begin, roadId));
                }
                else
                {
                    int leftPost = Random.Range(l.left, l.right);
                    int rightPos = Random.Range(r.left, r.right);
                    for (int i = splitPoint.y; i >= 0; i--)
                    {
                        if (matrix[leftPost][i] > 0)
                        {
                            begin = i;
                            break;
                        }
                    }
                    for (int i = splitPoint.y; i < DungeonGenerator.MAX_SIZE; i++)
                    {
                        if (matrix[rightPos][i] > 0)
                        {
                            end = i;
                            break;
                        }
                    }
                    if (begin != 0 && end != 0)
                    {
                        halls.Add(new Rectangle(leftPost, begin, 1, splitPoint.y - begin, roadId));
                        halls.Add(new Rectangle(rightPos, splitPoint.y, 1, end - splitPoint.y, roadId));
                        halls.Add(new Rectangle(Mathf.Min(rightPos, leftPost), splitPoint.y, Mathf.Abs(rightPos - leftPost) + 1, 1, roadId));
                    }
                }
                break;
        }
        roadId++;
    }
}
