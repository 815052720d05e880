using System.Collections.Generic;
using UnityEngine;

namespace Girls.Cards
{
    /// <summary>
    /// A pile of cards. Cards stack down the pile, current_y apart; a card's depth is its place in the pile.
    /// </summary>
    public abstract class AbstractDeck : MonoBehaviour
    {
        public List<CardScript> cards;
        public int index;
        public float current_y;

        public void InitCards()
        {
            cards = new List<CardScript>();
        }

        // Appends the card and places it; the card's old pile still holds it until it is removed there.
        public void AddCard(CardScript card, bool animate)
        {
            cards.Add(card);
            card.deck = this;
            card.transform.SetParent(transform);
            Place(card, cards.Count - 1);
        }

        public void RemoveCard(CardScript card)
        {
            cards.Remove(card);
        }

        public CardScript GetFirstCard()
        {
            return cards.Count > 0 ? cards[0] : null;
        }

        public CardScript GetLastCard()
        {
            return cards.Count > 0 ? cards[cards.Count - 1] : null;
        }

        public int GetIndexOfCard(CardScript card)
        {
            return cards.IndexOf(card);
        }

        public Vector3 CalculPosition(int i, float y)
        {
            return new Vector3(0, -i * y, 0);
        }

        public void RecalculatePos(bool animate)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                Place(cards[i], i);
            }
        }

        private void Place(CardScript card, int i)
        {
            card.transform.localPosition = CalculPosition(i, current_y);
            card.depth = i;
        }
    }

    public class DeckGame : AbstractDeck { }

    public class DeckAs : AbstractDeck { }

    public class DeckStocking : AbstractDeck { }
}
