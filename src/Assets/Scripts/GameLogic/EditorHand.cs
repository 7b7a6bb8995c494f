/**
 * A hand of the deck editor (the collection row, or the cards kept out of sight): a Hand outside any
 * match, never synchronised. DeckEditorScript sets how wide it spreads (maxSpace) and scrolls it
 * (horizontalAdjust).
 */

public class EditorHand : Hand {
}
