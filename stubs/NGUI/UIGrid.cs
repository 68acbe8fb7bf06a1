// Stand-in for NGUI's UIGrid: Reposition lays out the active children in cells, in one line.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// Lines the active children up in child order: along x with Horizontal, down with Vertical.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        for (int x = 0; x < list.Count; x++)
        {
            float z = list[x].localPosition.z;
            list[x].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, 0f, z)
                : new Vector3(0f, -cellHeight * x, z);
        }
    }
}
