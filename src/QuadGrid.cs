/*
 * Builds a regular grid of quads over a rectangle and turns it into triangle indices for a mesh.
 * Vertices are stored in a dictionary from position to index, and each quad finds its four corners
 * by recomputing the same positions, so the lookups depend on those float positions being rebuilt
 * exactly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuadGrid {

    public int rows;
    public int colums;

    public float width;
    public float height;

    public List<int[]> quads;

    public Dictionary<Vector3, int> vertices;

    public QuadGrid()
    {

    }
    /// <summary>
    /// Vertices are numbered column by column, so column i, row j gets index i*(rows+1)+j. For
    /// example, 2 rows and 3 columns give 12 vertices and 6 quads.
    /// </summary>
    public static QuadGrid Generate(int rows, int colums, Vector3 size, Vector3 start)
    {
        QuadGrid ret = new QuadGrid();
        ret.vertices = new Dictionary<Vector3, int>(rows*colums);
        ret.height = size.y / rows;
        ret.width = size.x / colums;
        int index = 0;
        for(int i =0; i < colums+1; i++)
        {
            for(int j =0; j < rows+1;j++)
            {
                Vector3 newVertex = new Vector3(start.x+ret.width*i,start.y+ret.height*j,0);
                ret.vertices.Add(newVertex,index);
                index++;
            }
        }
        ret.quads = new List<int[]>();

        for(int i = 0; i < colums; i++)
        {
            for(int j = 0; j < rows; j++)
            {
                int[] quad = new int[4];
                Vector3 a = new Vector3(start.x+ret.width*i,start.y+ret.height*j);
                Vector3 b = new Vector3(start.x+ret.width*i,start.y+ret.height*(j+1));
                Vector3 c = new Vector3(start.x+ret.width*(i+1),start.y+ret.height*(j+1));
                Vector3 d = new Vector3(start.x+ret.width*(i+1),start.y+ret.height*j);

                // Corners are stored bottom-left, top-left, top-right, bottom-right when size is
                // positive.
                quad[0] = ret.vertices[a];
                quad[1] = ret.vertices[b];
                quad[2] = ret.vertices[c];
                quad[3] = ret.vertices[d];
                ret.quads.Add(quad);
            }
        }
        return ret;  
    }
    /// <summary>
    /// Counts are truncated, and the cell size is then recomputed to fill the whole size. For
    /// example, x 2.5 with quadSize 1 gives 2 columns of 1.25 each.
    /// </summary>
    public static QuadGrid Generate(float quadSize, Vector3 size)
    {
        int colums = Mathf.Abs((int)(size.x / quadSize));
        int rows = Mathf.Abs((int)(size.y / quadSize));
        Vector3 start = Vector3.zero;
        return Generate(rows, colums, size, start);
    }

    /// <summary>
    /// Splits each quad into triangles (0,1,2) and (2,3,0). With the corner order above, these wind
    /// clockwise when viewed with x right and y up, which Unity renders as front faces.
    /// </summary>
    public List<int> GetTriangles()
    {
        List<int> ret = new List<int>(quads.Count*6);
        for(int i = 0; i < quads.Count; i++)
        {
            int[] quad = quads[i];
            ret.Add(quad[0]);
            ret.Add(quad[1]);
            ret.Add(quad[2]);

            ret.Add(quad[2]);
            ret.Add(quad[3]);
            ret.Add(quad[0]);
        }
        return ret;
    }
}
