/*
 * box stores a quadrilateral as four line segments, p1 to p2, p2 to p3, p3 to p4 and p4 back to
 * p1, so the point order sets the edge order.
 */
using System.Collections.Generic;
using UnityEngine;

public class box
{
    public List<line> List_line = new List<line>();
    public box(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        line line1 = new line(p1, p2);
        line line2 = new line(p2, p3);
        line line3 = new line(p3, p4);
        line line4 = new line(p4, p1);

        List_line.Add(line1);
        List_line.Add(line2);
        List_line.Add(line3);
        List_line.Add(line4);
    }
}

public class line
{
    public Vector2 a;
    public Vector2 b;
    public line(Vector2 p1, Vector2 p2)
    {
        a = p1;
        b = p2;

    }
}
