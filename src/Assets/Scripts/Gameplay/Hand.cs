using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * A player's hand, or the cards a player shows: a row of cards spread over at most maxSpace.
 * The hand of the player at this screen is held up in front of the camera and follows it;
 * any other lies at its own place on the table, face up only if faceUp is set (else the fronts are hidden).
 */

public class Hand : MonoBehaviour, IEnumerable<Card>
{
    public List<Card> cards = new List<Card>();
    public bool relativeToCamera;
    public bool faceUp;
    public float maxSpace = 5f;
    public float horizontalAdjust; // shifts the whole row sideways
    public float cardsSeparation = 0.8f; // the most two neighbours are apart

    // Networking
    public bool ready = true; // nothing to synchronise before a match against the AI
    public bool networkSynchronized;
    public bool networkCommunication;

    public int Count()
    {
        return cards.Count;
    }

    public Card this[int index]
    {
        get { return cards[index]; }
    }

    public void Add(Card card)
    {
        cards.Add(card);
        enforceOrganize();
    }

    public void Remove(Card card)
    {
        cards.Remove(card);
        enforceOrganize();
    }

    public bool Contains(Card card)
    {
        return cards.Contains(card);
    }

    public void Clear()
    {
        cards.Clear();
    }

    public IEnumerator<Card> GetEnumerator()
    {
        return new List<Card>(cards).GetEnumerator(); // a copy: a card played from the hand leaves it while it is gone through
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    void Update()
    {
        if (relativeToCamera)
        {
            enforceOrganize();
        }
    }

    public void enforceOrganize()
    {
        bool shown = faceUp || relativeToCamera;
        Vector3 place = transform.position;
        Quaternion rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, shown ? 0f : 180f);
        if (relativeToCamera)
        {
            Transform view = Camera.main.transform;
            place = view.position + view.forward * 4f - view.up * 1.5f;
            rotation = Quaternion.LookRotation(view.up, -view.forward);
        }

        float space = 0f;
        if (cards.Count > 1)
        {
            space = Mathf.Min(cardsSeparation, maxSpace / (cards.Count - 1));
        }
        for (int i = 0; i < cards.Count; i++)
        {
            float x = (i - (cards.Count - 1) / 2f) * space + horizontalAdjust;
            cards[i].desiredPosition = place + new Vector3(x, i * 0.002f, 0f);
            cards[i].desiredRotation = rotation;
            if (cards[i].front.gameObject.active != shown)
            {
                cards[i].front.gameObject.SetActiveRecursively(shown);
            }
        }
    }
}
