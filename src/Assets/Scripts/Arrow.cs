using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws a curved line between two cards and keeps it attached to them while they move.
/// </summary>
public class Arrow : MonoBehaviour {

    private NetworkManagerGame networkmanagergame;

    public int id;

    public Card source;
    public Card target;

    public BezierCurve bc;
    public LineRenderer lineRenderer;

    public bool ready;

    //Sets the source and target to create the Arrow
    //When the dragging of a card is started we create the arrow and load it in
    //the drag's script. Then in the script, OnEnd we use this function to set the
    //source and the target. We also use the arrow's id in order to send the color
    //and the source/target data.
    public void setSourceAndTarget(Card source, Card target, Color color)
    {
        if (networkmanagergame == null)
        {
            this.networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
        }

        this.source = source;
        this.target = target;

        // Only the master client sends the arrow to the network, keyed by this arrow's id; other
        // clients only draw it.
        if(networkmanagergame.isMasterClient())
        {
            this.networkmanagergame.setSourceAndTargetArrow(this.id, source.cardID, target.cardID, color.r, color.g, color.b);
        }
        
        // The control point is the midpoint of the two cards.
        Vector3 controlPoint = (target.transform.position + source.transform.position) / 2f;

        bc = new BezierCurve(source.transform.position, target.transform.position, controlPoint);

        List<Vector3> points = bc.GetPoints(0.5f);

        lineRenderer = GetComponent<LineRenderer>();

        lineRenderer.SetVertexCount(points.Count);

        for (int i = 0; i < points.Count; i++)
        {
            lineRenderer.SetPosition(i, points[i]);
        }

        renderer.material.SetColor("_TintColor", color);

        // Set last, so Update never uses source, target or lineRenderer before they are assigned.
        ready = true;
    }

    void Update()
    {
        if (ready)
        {
            // The curve is rebuilt every frame so it follows the cards. Unlike the first curve,
            // the target end is raised 0.2 and the control point 0.7 on y.
            Vector3 controlPoint = (this.target.transform.position + this.source.transform.position) / 2f;

            bc = new BezierCurve(source.transform.position, 
                                 new Vector3(target.transform.position.x, target.transform.position.y + 0.2f, target.transform.position.z), 
                                 new Vector3(controlPoint.x, controlPoint.y + 0.7f, controlPoint.z));

            List<Vector3> points = bc.GetPoints(0.5f);

            lineRenderer.SetVertexCount(points.Count);

            for (int i = 0; i < points.Count; i++)
            {
                lineRenderer.SetPosition(i, points[i]);
            }
        }
    }
}
