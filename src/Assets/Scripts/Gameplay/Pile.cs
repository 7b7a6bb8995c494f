using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * A stack of cards at one place of the table: the reserve (main deck), the active, used and lost piles.
 * Index 0 is the bottom card; Add puts a card on top. The pile lays its cards out whenever they change.
 */

public class Pile : MonoBehaviour, IEnumerable<Card>
{
    public List<Card> cards = new List<Card>();
    public bool faceUp; // the lost pile shows its cards; the others lie face down
    public float size = 0.004f; // the height each card adds to the pile

    // Networking
    public bool ready = true; // nothing to synchronise before a match against the AI
    public bool stopNetworkSynchronization; // set while a whole deck is loaded at once

    // The glow that tells the first player a card of this pile can be targeted (nothing is drawn).
    // The second player's glow is shown on the client's screen in a match between two players.
    public bool emittingHalo;

    public int Count
    {
        get { return cards.Count; }
    }

    public Card this[int index]
    {
        get { return cards[index]; }
    }

    public Card Top()
    {
        return cards[cards.Count - 1];
    }

    // A card that comes to a pile is no longer what the player at this screen was selecting or targeting where it
    // was (a unit destroyed as a target, a card discarded from the hand); the top cards are marked again on update
    public void Add(Card card)
    {
        if (card.canBeTargeted)
        {
            card.setCanBeTargeted(false, true);
        }
        if (card.canBeSelected)
        {
            card.setCanBeSelected(false, true);
        }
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

    public void InsertRange(int index, Pile pile)
    {
        cards.InsertRange(index, pile.cards);
        enforceOrganize();
    }

    public IEnumerator<Card> GetEnumerator()
    {
        return cards.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void shuffle()
    {
        for (int i = cards.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            Card card = cards[i];
            cards[i] = cards[j];
            cards[j] = card;
        }
        enforceOrganize();
    }

    // Puts every card at its height in the pile; the fronts of face-down cards are hidden
    public void enforceOrganize()
    {
        Quaternion rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, faceUp ? 0f : 180f);
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].desiredPosition = transform.position + new Vector3(0f, i * size, 0f);
            cards[i].desiredRotation = rotation;
            cards[i].front.gameObject.SetActiveRecursively(faceUp);
        }
    }

    public bool areAllCardsInThePilePositioned()
    {
        foreach (Card card in cards)
        {
            if (Vector3.Distance(card.transform.position, card.desiredPosition) > 0.01f)
            {
                return false;
            }
        }
        return true;
    }

    public void startEmittingHalo(bool firstPlayer)
    {
        if (firstPlayer)
        {
            emittingHalo = true;
        }
    }

    public void stopEmittingHalo(bool firstPlayer)
    {
        if (firstPlayer)
        {
            emittingHalo = false;
        }
    }
}
