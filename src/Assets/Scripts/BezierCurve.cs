using UnityEngine;
using System.Collections.Generic;

// A quadratic Bezier curve from start to end, pulled towards the control point (the line of an Arrow).
public class BezierCurve
{
    private Vector3 start;
    private Vector3 end;
    private Vector3 control;

    public BezierCurve(Vector3 start, Vector3 end, Vector3 control)
    {
        this.start = start;
        this.end = end;
        this.control = control;
    }

    // The points of the curve from start (t = 0) to end (t = 1), t going up by step.
    public List<Vector3> GetPoints(float step)
    {
        List<Vector3> points = new List<Vector3>();
        int segments = (int)(1 / step + 0.5f);
        for (int i = 0; i <= segments; i++)
        {
            float t = (float)i / segments;
            points.Add(start * ((1 - t) * (1 - t)) + control * (2 * (1 - t) * t) + end * (t * t));
        }
        return points;
    }
}
