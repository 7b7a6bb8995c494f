using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * A row of cards on the table: the locations, the units of a player at a location, the gear and weapons
 * attached to a card. Every frame it lays its cards out along the row; a zone given a parent card follows it.
 * The front of a face-down card is hidden, as in the piles and hands.
 */

public class Zone : MonoBehaviour, IEnumerable<Card>
{
    public enum Type { HORIZONTAL, VERTICAL }
    public enum HorizontalAlignment { Left, Right, Center }
    public enum VerticalAlignment { Top, Bottom }
    public enum LayingType { STRAIGHT, REVERSE }

    // Layout: a HORIZONTAL row runs along x, a VERTICAL one down the table (towards -z). The alignment tells
    // where the zone's position is: at the row's start (Left, Top), its end (Right, Bottom) or its centre.
    // REVERSE lays the last card added first.
    public Type type;
    public HorizontalAlignment horizontalAlignment;
    public VerticalAlignment verticalAlignment;
    public LayingType layingType;
    public float cardsSeparation = 1.2f;
    public float depthSeparation; // height step from one card to the next
    public int elementSize; // cards that fit at full separation (0: no limit); past it the cards close up
    public float minSpaceBetweenElements; // ...but never nearer than this
    public bool faceUp;

    // Networking
    public string id;
    public NetworkManagerGame networkmanagergame;
    public bool ready = true; // nothing to synchronise before a match against the AI

    private List<Card> cards = new List<Card>();
    private Card parentCard;
    private Vector3 parentOffset;

    public int Count
    {
        get { return cards.Count; }
    }

    public Card this[int index]
    {
        get { return cards[index]; }
    }

    public void Add(Card card)
    {
        cards.Add(card);
    }

    public void Remove(Card card)
    {
        cards.Remove(card);
    }

    public bool Contains(Card card)
    {
        return cards.Contains(card);
    }

    public List<Card> getCards()
    {
        return new List<Card>(cards);
    }

    public IEnumerator<Card> GetEnumerator()
    {
        return getCards().GetEnumerator(); // a copy: the cards may leave the zone while it is gone through
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    // From now on the zone keeps its present offset from the card, wherever the card goes
    public void setParent(Card card)
    {
        parentCard = card;
        parentOffset = transform.position - card.transform.position;
    }

    // Width across x: the length of a horizontal row, the widest card's own row for a vertical one
    public float getTotalHorizontalSize()
    {
        float size = 0f;
        foreach (Card card in cards)
        {
            if (type == Type.HORIZONTAL)
            {
                size += slot(card);
            }
            else if (card.getHorizontalZone() != null)
            {
                size = Mathf.Max(size, card.getHorizontalZone().getTotalHorizontalSize());
            }
        }
        return size;
    }

    // The room a card takes along the row; in a horizontal row the cards spread out by its own zone too
    private float slot(Card card)
    {
        float separation = cardsSeparation;
        if (elementSize > 0 && cards.Count > elementSize)
        {
            separation = Mathf.Max(minSpaceBetweenElements, cardsSeparation * elementSize / cards.Count);
        }
        if (type == Type.HORIZONTAL && card.getHorizontalZone() != null)
        {
            separation += card.getHorizontalZone().getTotalHorizontalSize();
        }
        return separation;
    }

    void Update()
    {
        if (parentCard != null)
        {
            transform.position = parentCard.transform.position + parentOffset;
        }

        float length = 0f;
        foreach (Card card in cards)
        {
            length += slot(card);
        }

        float start = 0f; // where the row begins, measured along it from the zone's position
        if (type == Type.HORIZONTAL && horizontalAlignment == HorizontalAlignment.Center)
        {
            start = -length / 2f;
        }
        else if ((type == Type.HORIZONTAL && horizontalAlignment == HorizontalAlignment.Right) ||
            (type == Type.VERTICAL && verticalAlignment == VerticalAlignment.Bottom))
        {
            start = -length;
        }

        Vector3 direction = type == Type.HORIZONTAL ? new Vector3(1f, 0f, 0f) : new Vector3(0f, 0f, -1f);
        Quaternion rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, faceUp ? 0f : 180f);
        for (int i = 0; i < cards.Count; i++)
        {
            Card card = cards[layingType == LayingType.STRAIGHT ? i : cards.Count - 1 - i];
            float room = slot(card);
            card.desiredPosition = transform.position + direction * (start + room / 2f) + new Vector3(0f, i * depthSeparation, 0f);
            card.desiredRotation = rotation;
            if (card.front.gameObject.active != faceUp)
            {
                card.front.gameObject.SetActiveRecursively(faceUp);
            }
            start += room;
        }
    }
}
