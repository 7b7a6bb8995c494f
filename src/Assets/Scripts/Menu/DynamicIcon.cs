/*
 * Shows one ability icon on a card, chosen by type: inmune to fate, extract, air combat, transport
 * or capacity. Start swaps in a cutout shader, picks the texture for the type and sets the label.
 * LateUpdate refreshes every frame the two labels that carry numbers: the extract value when above
 * 1, and airCombat for ground units.
 */
using System;
using UnityEngine;

public class DynamicIcon : MonoBehaviour
{
    public Unit parentCard;
    public GUISkin GUISkin;
    /// <summary>
    /// Picks the texture and whether the label shows a number; it is read in both Start and
    /// LateUpdate.
    /// </summary>
    public Type type;
    public CCText text;

    public Texture aircombatTexture;
    public Texture extractTexture;
    public Texture inmuneTexture;
    public Texture transportTexture;
    public Texture capacityTexture;

    private float startingDistance;
    private Vector3 startingScale;

    private bool showHint;
    NecromancerGui gui = new NecromancerGui();

    public enum Type : byte
    {
        INMUNETOFATE, EXTRACT, AIRCOMBAT, TRANSPORT, CAPACITY
    }

    void Start()
    {
        // Unity's built-in Transparent/Cutout/Diffuse shader skips pixels whose alpha is below its
        // cutoff.
        renderer.material.shader = Shader.Find("Transparent/Cutout/Diffuse");

        startingDistance = 0;
        startingScale = transform.localScale;

        if (this.type == Type.AIRCOMBAT)
        {
            renderer.material.mainTexture = aircombatTexture;
            // The cast assumes a GROUND subtype means the card is a GroundUnit. For other subtypes
            // the label keeps whatever text it already had.
            if (parentCard.subType == Card.SubType.GROUND)
            {
                GroundUnit unit = (GroundUnit)parentCard;
                text.Text = unit.airCombat.ToString();
            }
        }
        else if (this.type == Type.CAPACITY)
        {
            renderer.material.mainTexture = capacityTexture;
            text.Text = string.Empty;

        }
        else if (this.type == Type.EXTRACT)
        {

            renderer.material.mainTexture = extractTexture;
            // Values of 1 or less show no number: 1 leaves the label blank, and 2 shows "2".
            if (parentCard.extract > 1)
            {
                text.Text = parentCard.extract.ToString();
            }
            else
            {
                text.Text = string.Empty;
            }
        }
        else if (this.type == Type.INMUNETOFATE)
        {
            renderer.material.mainTexture = inmuneTexture;
            text.Text = string.Empty;
        }
        else if (this.type == Type.TRANSPORT)
        {
            renderer.material.mainTexture = transportTexture;
            text.Text = string.Empty;
        }
    }

    void LateUpdate()
    {
        // Rewritten every frame, so later changes to extract or airCombat show on the icon.
        if (this.type == Type.EXTRACT)
        {
            if (parentCard.extract > 1)
            {
                text.Text = parentCard.extract.ToString();

            }
            else
            {
                text.Text = string.Empty;
            }
        }
        if (type == Type.AIRCOMBAT && parentCard.subType == Card.SubType.GROUND)
        {
            GroundUnit unit = (GroundUnit)parentCard;
            text.Text = unit.airCombat.ToString();
        }
    }


}
