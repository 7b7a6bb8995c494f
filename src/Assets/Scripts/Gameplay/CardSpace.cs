using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * A place of the table where cards are shown face up to both players for a while: the destiny drawn,
 * the card a player loses on its way to the lost pile.
 */

public class CardSpace : MonoBehaviour
{
    public float cardsSeparation = 0.8f;

    private List<Card> cards = new List<Card>();

    public void Add(Card card)
    {
        cards.Add(card);
        card.desiredPosition = transform.position + new Vector3((cards.Count - 1) * cardsSeparation, 0f, 0f);
        card.desiredRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
        card.front.gameObject.SetActiveRecursively(true);
    }

    public void Clear()
    {
        cards.Clear();
    }

    // Shows the card here for the given seconds, then puts it in the pile (or the hand) given
    public void AddAndRemove(Card card, Pile pile, Hand hand, float seconds)
    {
        Add(card);
        StartCoroutine(moveAfter(card, pile, hand, seconds));
    }

    private IEnumerator moveAfter(Card card, Pile pile, Hand hand, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        cards.Remove(card);
        if (pile != null)
        {
            pile.Add(card);
        }
        if (hand != null)
        {
            hand.Add(card);
        }
    }
}
