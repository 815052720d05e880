using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Girls.Cards
{
    /// <summary>
    /// The board of a solitaire rule: free cells (stockDecks), columns (gameDecks) and foundations (asDecks),
    /// with the general move rules; a rule such as Freecell fills in the rest.
    /// </summary>
    public abstract class AbstractRule : MonoBehaviour
    {
        public List<DeckStocking> stockDecks;
        public List<DeckGame> gameDecks;
        public List<DeckAs> asDecks;
        public int stockCount = 4;
        public int gameCount = 8;
        public int asCount = 4;
        public Transform gameBoard;
        public bool started = false;
        public bool movingAuto = false;
        public bool dragging = false;

        /// <summary>
        /// Makes the decks under gameBoard: free cells f1.. and foundations a1.. in a row, columns c1.. below.
        /// </summary>
        public virtual void GenerateBoard(GameObject deck, GameObject card)
        {
            stockDecks = new List<DeckStocking>();
            gameDecks = new List<DeckGame>();
            asDecks = new List<DeckAs>();
            int n = 0;
            for (int i = 0; i < stockCount; i++)
            {
                stockDecks.Add(MakeDeck<DeckStocking>(deck, "f" + (i + 1), n++, new Vector3(i * 90, 0, 0), 0));
            }
            for (int i = 0; i < asCount; i++)
            {
                asDecks.Add(MakeDeck<DeckAs>(deck, "a" + (i + 1), n++, new Vector3((stockCount + i) * 90, 0, 0), 0));
            }
            for (int i = 0; i < gameCount; i++)
            {
                gameDecks.Add(MakeDeck<DeckGame>(deck, "c" + (i + 1), n++, new Vector3(i * 90, -140, 0), 30));
            }
        }

        private T MakeDeck<T>(GameObject prefab, string deckName, int deckIndex, Vector3 position, float y) where T : AbstractDeck, new()
        {
            GameObject go = Object.Instantiate<GameObject>(prefab);
            go.name = deckName;
            go.transform.SetParent(gameBoard);
            go.transform.localPosition = position;
            go.transform.localScale = Vector3.one;
            T d = go.AddComponent<T>();
            d.InitCards();
            d.index = deckIndex;
            d.current_y = y;
            return d;
        }

        /// <summary>
        /// Columns, free cells, then foundations: the order that loadGame and GameState keep.
        /// </summary>
        internal List<AbstractDeck> AllDecks()
        {
            List<AbstractDeck> decks = new List<AbstractDeck>();
            decks.AddRange(gameDecks);
            decks.AddRange(stockDecks);
            decks.AddRange(asDecks);
            return decks;
        }

        public virtual IEnumerator DistribAnim()
        {
            foreach (AbstractDeck d in AllDecks())
            {
                foreach (CardScript c in d.cards)
                {
                    c.gameObject.SetActive(true);
                }
            }
            yield return new WaitForSeconds(0.3f);
        }

        public abstract void ParametricAssignation(Globals.eDifficulty dif);
        public abstract bool MoveAutoCard(CardScript card);
        public abstract bool MoveAutoAs(CardScript card);
        public abstract IEnumerator AsRoutine(AbstractDeck deck);
        public abstract bool CanCreateDraggingDeck(AbstractDeck deck, CardScript startingCard);
        protected abstract List<HintScript> testHint(AbstractDeck _d, bool testBehind, int n = 1);
        public abstract void DisplayColorHint();
        public abstract void loadGame();
        public abstract GameState loadOriginalState();
        public abstract bool IsValideMove(CardScript card, DeckGame receiver, DeckGame _g);
        public abstract bool IsValideMove(CardScript card, DeckStocking receiver, DeckGame _g);

        /// <summary>
        /// Foundation: an ace on an empty one, else the same suit one higher.
        /// </summary>
        public virtual bool IsValideMove(CardScript card, DeckAs receiver)
        {
            CardScript last = receiver.GetLastCard();
            if (last == null)
            {
                return card.cardValue == 0;
            }
            return last.cardColor == card.cardColor && last.cardValue == card.cardValue - 1;
        }

        /// <summary>
        /// Column: any card on an empty one, else the other colour one lower, on a face-up card.
        /// </summary>
        public virtual bool IsValideMove(CardScript card, DeckGame receiver)
        {
            CardScript last = receiver.GetLastCard();
            if (last == null)
            {
                return true;
            }
            return !last.isSameColor(card) && last.cardValue == card.cardValue + 1 && last.showing;
        }

        /// <summary>
        /// Free cell: only an empty one.
        /// </summary>
        public virtual bool IsValideMove(CardScript card, DeckStocking receiver)
        {
            return receiver.cards.Count == 0;
        }

        /// <summary>
        /// For a drop: a foundation or a free cell only takes a single card.
        /// </summary>
        public bool IsValideMove(CardScript card, AbstractDeck receiver)
        {
            if (receiver is DeckAs)
            {
                return card.isLastCardFromDeck() && IsValideMove(card, (DeckAs)receiver);
            }
            if (receiver is DeckStocking)
            {
                return card.isLastCardFromDeck() && IsValideMove(card, (DeckStocking)receiver);
            }
            return IsValideMove(card, (DeckGame)receiver);
        }

        public AbstractDeck GetDeckWithIndex(int deckIndex)
        {
            return AllDecks().Find(d => d.index == deckIndex);
        }

        public void CheckFreeDeck()
        {
            foreach (AbstractDeck d in AllDecks())
            {
                foreach (CardScript c in d.cards)
                {
                    c.free = c.showing;
                }
            }
        }

        /// <summary>
        /// Every hint of every non-empty column and free cell.
        /// </summary>
        public List<HintScript> GetHints()
        {
            List<HintScript> hints = new List<HintScript>();
            foreach (AbstractDeck d in AllDecks())
            {
                if (d.cards.Count > 0 && !(d is DeckAs))
                {
                    hints.AddRange(testHint(d, d is DeckGame, 0));
                }
            }
            return hints;
        }

        /// <summary>
        /// Puts every card back, hidden, in the first free cell, ready for the next deal.
        /// </summary>
        public void ResetBoard()
        {
            List<CardScript> all = new List<CardScript>();
            foreach (AbstractDeck d in AllDecks())
            {
                all.AddRange(d.cards);
                d.cards.Clear();
            }
            foreach (CardScript c in all)
            {
                c.draggedFromAs = false;
                c.gameObject.SetActive(false);
                stockDecks[0].AddCard(c, false);
            }
        }
    }
}
