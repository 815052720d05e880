using System.Collections.Generic;

namespace Girls.Cards
{
    /// <summary>
    /// The place of every card, in loadGame's order: columns, then free cells, then foundations.
    /// </summary>
    public class GameState
    {
        private List<int> deck = new List<int>();
        private List<int> color = new List<int>();
        private List<int> value = new List<int>();
        private List<int> indexInDeck = new List<int>();

        public GameState(AbstractRule rule)
        {
            foreach (AbstractDeck d in rule.AllDecks())
            {
                foreach (CardScript card in d.cards)
                {
                    deck.Add(d.index);
                    color.Add((int)card.cardColor);
                    value.Add(card.cardValue);
                    indexInDeck.Add(d.GetIndexOfCard(card));
                }
            }
        }

        /// <summary>
        /// Writes the state under keys "0".."51": the deal's first layout when initial, else the current one.
        /// </summary>
        public void Save(bool initial)
        {
            Globals g = Globals.Instance;
            Globals.PrefMap decks = initial ? g.cardInitialDeck : g.cardStateDeck;
            Globals.PrefMap colors = initial ? g.cardInitialColor : g.cardStateColor;
            Globals.PrefMap values = initial ? g.cardInitialValue : g.cardStateValue;
            Globals.PrefMap places = initial ? g.cardInitialIndexInDeck : g.cardStateIndexInDeck;
            for (int i = 0; i < deck.Count; i++)
            {
                decks[i] = deck[i];
                colors[i] = color[i];
                values[i] = value[i];
                places[i] = indexInDeck[i];
            }
        }
    }
}
