/*
 * Implements FreeCell rules on top of AbstractRule: it creates 52 cards in the first stock deck,
 * deals them from a seeded generator into eight columns (gameDecks), and uses stockDecks as
 * single-card cells and asDecks as the foundations. The move checks for each kind of deck feed
 * MoveAutoCard, the hint builder and dragging, and every one of them sizes multi-card moves with
 * FreeDecks. After a move, and each frame in LateUpdate while idle, an AsRoutine coroutine lifts
 * eligible cards to the foundations. The as_routine field and the movingAuto flag stop a second
 * such routine from being started while one is pending. loadGame and loadOriginalState rebuild the
 * board from per-card dictionaries held by Globals.
 */
using Girls.Cards;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class Freecell : AbstractRule
{
    /// <summary>
    /// Handle of the auto-foundation coroutine started by this class, or null when none is pending.
    /// Both AsRoutine variants reset it to null as they finish, which is what lets LateUpdate and
    /// MoveAutoCard start the next one.
    /// </summary>
    private IEnumerator as_routine;
    private GameObject cardPref;
    /// <summary>
    /// Scratch count of how many cards may move as one stack. Every reader first refreshes it from
    /// FreeDecks, and some checks use one less when the target is an empty column.
    /// </summary>
    private int free_count;

    /// <summary>
    /// Creates the 52 card objects face up and inactive in the first stock deck.
    /// ParametricAssignation later gives them suits and values and deals them, so it relies on this
    /// having run first.
    /// </summary>
    public override void GenerateBoard(GameObject deck, GameObject card)
    {
        base.GenerateBoard(deck, card);
        this.cardPref = card;
        for (int i = 0; i < 52; i++)
        {
            GameObject gameObject = Object.Instantiate<GameObject>(this.cardPref);
            CardScript component = gameObject.GetComponent<CardScript>();
            component.ms = Object.FindObjectOfType<MainScript>();
            base.stockDecks[0].AddCard(component, false);
            component.showing = true;
            gameObject.transform.localScale = Vector3.one;
            component.free = true;
            component.gameObject.SetActive(false);
        }
    }

    public override void ParametricAssignation(Globals.eDifficulty dif)
    {
        List<CardScript> list = new List<CardScript>();
        List<int> unsolvableDeals = new List<int>
        {
            11982,
            146692,
            186216,
            455889,
            495505,
            512118,
            517776,
            781948
        };

        // The daily challenge reduces selectedDay modulo 1,000,000, so the same day always gives
        // the same seed. Other games use the random draw below.
        int seed = 1;
        if (Globals.Instance.isDailyChallenge)
        {
            seed = Globals.Instance.selectedDay % 1000000;
        }
        else
        {
            // Random deals pick a seed from 1 to 1,000,000 and redraw while it is one of the
            // unsolvable deals.
            do
            {
                seed = Random.Range(1, 1000001);
            } while (unsolvableDeals.Contains(seed));
        }

        RNG rng = new RNG(seed);
        foreach (CardScript cardScript in base.stockDecks[0].cards)
        {
            list.Add(cardScript);
        }
        // Gives each card a value from 0 to 12 (0 shows as the ace and 12 as the king in
        // DisplayColorHint) and a suit cycling Club, Diamond, Heart, Spade. Card k therefore gets
        // value k / 4 and suit k % 4; for example, card 22 becomes value 5 of Heart.
        int cardIndex = 0;
        for (int i = 0; i < 13; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (j == 0)
                {
                    list[cardIndex].cardColor = CardScript.eColor.Club;
                }
                if (j == 1)
                {
                    list[cardIndex].cardColor = CardScript.eColor.Diamond;
                }
                if (j == 2)
                {
                    list[cardIndex].cardColor = CardScript.eColor.Heart;
                }
                if (j == 3)
                {
                    list[cardIndex].cardColor = CardScript.eColor.Spade;
                }
                list[cardIndex].cardValue = i;
                list[cardIndex].name = list[cardIndex].cardValue + " of " + list[cardIndex].cardColor;
                list[cardIndex].index = cardIndex;
                cardIndex++;
            }
        }
        // Takes cards out of the shuffle list so they stay in the stock deck: aces unless the
        // difficulty is Hard, plus values 1 and 2 (twos and threes) on Easy. These held-back cards
        // are put on the foundations after the deal.
        foreach (DeckStocking deckStocking in this.stockDecks)
        {
            foreach (CardScript cardScript in deckStocking.cards)
            {
                if (cardScript.cardValue == 0 && Globals.Instance.currentDiff != Globals.eDifficulty.Hard)
                {
                    list.Remove(cardScript);
                }
                else if (Globals.Instance.currentDiff == Globals.eDifficulty.Easy && (cardScript.cardValue == 1 || cardScript.cardValue == 2))
                {
                    list.Remove(cardScript);
                }
            }
        }

        // Each step picks a random slot among the first k + 1 entries, deals that card to column
        // (count - k) % 8, then swaps it into position k so it cannot be drawn again. Cards go
        // round-robin from column 0. With all 52 cards, columns 0 to 3 get seven and columns 4 to
        // 7 get six; with 48 (aces out) each column gets six, and with 40 each gets five.
        int count = list.Count - 1;
        for (int k = count; k >= 0; k--)
        {
            int index = rng.Next() % (k + 1);
            this.stockDecks[0].RemoveCard(list[index]);
            this.gameDecks[(count - k) % 8].AddCard(list[index], false);
            CardScript swapped = list[k];
            list[k] = list[index];
            list[index] = swapped;
        }
        // On Easy and Medium the held-back stock cards go to the foundations. Sorting by value
        // puts the aces first, so all four foundations already hold an ace before any two or three
        // is placed. Each two or three then lands on the foundation whose top card has the same
        // cardColor, and twos are placed before threes.
        if (Globals.Instance.currentDiff == Globals.eDifficulty.Easy || Globals.Instance.currentDiff == Globals.eDifficulty.Medium)
        {
            list.Clear();
            foreach (DeckStocking deckStocking in this.stockDecks)
            {
                foreach (CardScript cardScript in deckStocking.cards)
                {
                    if (cardScript.cardValue == 0)
                    {
                        list.Add(cardScript);
                    }
                    else if (Globals.Instance.currentDiff == Globals.eDifficulty.Easy && (cardScript.cardValue == 1 || cardScript.cardValue == 2))
                    {
                        list.Add(cardScript);
                    }
                }
            }
            list.Sort((CardScript a, CardScript b) => a.cardValue.CompareTo(b.cardValue));
            for (int l = 0; l < list.Count; l++)
            {
                foreach (DeckAs deckAs in this.asDecks)
                {
                    if (list[l].cardValue == 0 && deckAs.cards.Count == 0)
                    {
                        list[l].RemoveFromDeck();
                        deckAs.AddCard(list[l], false);
                        break;
                    }
                    else if (list[l].cardColor == deckAs.GetLastCard().cardColor)
                    {
                        list[l].RemoveFromDeck();
                        deckAs.AddCard(list[l], false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits for the base dealing animation, then turns every stock-deck card face up and pauses
    /// 0.4 seconds.
    /// </summary>
    public override IEnumerator DistribAnim()
    {
        yield return base.StartCoroutine(base.DistribAnim());
        foreach (AbstractDeck abstractDeck in this.stockDecks)
        {
            abstractDeck.cards.ForEach(delegate (CardScript c)
            {
                c.showing = true;
            });
        }
        yield return new WaitForSeconds(0.4f);
    }

    /// <summary>
    /// Moves a tapped card, or the run starting at it, to the best legal place and returns whether
    /// anything moved. A top card tries, in order, a foundation, the preferred column, then an
    /// empty cell; a run can only go to a column. Each single-card move adds 10 to the score. The
    /// source deck is handed to AsRoutine so that newly exposed cards can go up.
    /// </summary>
    public override bool MoveAutoCard(CardScript card)
    {
        if (!this.isCardFree(card))
        {
            return false;
        }
        this.free_count = this.FreeDecks();
        List<AbstractDeck> list = new List<AbstractDeck>();
        if (card.isLastCardFromDeck())
        {
            foreach (DeckAs deckAs in this.asDecks)
            {
                // A card already on a foundation skips the foundation loop entirely.
                if (card.deck.GetType().Equals(typeof(DeckAs)))
                {
                    break;
                }
                if (base.IsValideMove(card, deckAs))
                {
                    card.draggedFromAs = false;
                    AbstractDeck source = card.deck;
                    card.RemoveFromDeck();
                    InGameUIHandler.Instance.score += 10;
                    // StartCoroutine runs AsRoutine up to its first yield at once. The source
                    // deck's new top card is therefore tested before the moved card lands on its
                    // target.
                    if (!this.movingAuto && this.as_routine == null)
                    {
                        this.as_routine = this.AsRoutine(source);
                        base.StartCoroutine(this.as_routine);
                    }
                    deckAs.AddCard(card, true);
                    deckAs.RecalculatePos(true);
                    SoundEventManager.I.Play(AudioCollection.I.sfx_game_move, 0f);
                    return true;
                }
            }
            foreach (DeckGame deckGame in this.gameDecks)
            {
                if (base.IsValideMove(card, deckGame))
                {
                    list.Add(deckGame);
                }
            }
            if (list.Count > 0)
            {
                // Orders the candidate columns. Non-empty columns come before empty ones, then
                // columns whose top card shares the moving card's cardColor, then lower deck
                // index; list[0] is the one used.
                list.Sort(delegate (AbstractDeck a, AbstractDeck b)
                {
                    if (a.cards.Count == 0)
                    {
                        return 1;
                    }
                    if (b.cards.Count == 0)
                    {
                        return -1;
                    }
                    bool aSameSuit = a.GetLastCard().cardColor == card.cardColor;
                    bool bSameSuit = b.GetLastCard().cardColor == card.cardColor;
                    if (aSameSuit && !bSameSuit)
                    {
                        return -1;
                    }
                    if (bSameSuit && !aSameSuit)
                    {
                        return 1;
                    }
                    return a.index.CompareTo(b.index);
                });
                // A card taken from a foundation is flagged so that MoveAutoAs will not put it
                // straight back. It also costs 15 points, for a net change of -5 once the 10 below
                // is added.
                card.draggedFromAs = card.deck.GetType().Equals(typeof(DeckAs));
                if (card.draggedFromAs)
                {
                    InGameUIHandler.Instance.score -= 15;
                }
                AbstractDeck source = card.deck;
                card.RemoveFromDeck();
                InGameUIHandler.Instance.score += 10;
                if (!this.movingAuto && this.as_routine == null)
                {
                    this.as_routine = this.AsRoutine(source);
                    base.StartCoroutine(this.as_routine);
                }
                list[0].AddCard(card, true);
                list[0].RecalculatePos(true);
                SoundEventManager.I.Play(AudioCollection.I.sfx_game_move, 0f);
                return true;
            }
            // Cells are tried last, and never for a card that is already on a foundation or in a
            // cell.
            foreach (DeckStocking deckStocking in this.stockDecks)
            {
                if (card.deck.GetType().Equals(typeof(DeckAs)))
                {
                    break;
                }
                if (card.deck.GetType().Equals(typeof(DeckStocking)))
                {
                    break;
                }
                if (base.IsValideMove(card, deckStocking))
                {
                    card.draggedFromAs = false;
                    AbstractDeck source = card.deck;
                    card.RemoveFromDeck();
                    InGameUIHandler.Instance.score += 10;
                    if (!this.movingAuto && this.as_routine == null)
                    {
                        this.as_routine = this.AsRoutine(source);
                        base.StartCoroutine(this.as_routine);
                    }
                    deckStocking.AddCard(card, true);
                    deckStocking.RecalculatePos(true);
                    SoundEventManager.I.Play(AudioCollection.I.sfx_game_move, 0f);
                    return true;
                }
            }
        }
        else
        {
            // A run longer than free_count is refused with a message naming the limit. Example:
            // one empty cell and no empty column give FreeDecks() = 2, so a run of three is
            // refused.
            if (card.deck.cards.Count - card.deck.GetIndexOfCard(card) > this.free_count)
            {
                InGameUIHandler.Instance.DisplayText(TextManager.translate["res_cant_move"].Replace("%1s", this.free_count.ToString()));
                return false;
            }
            foreach (DeckGame deckGame in this.gameDecks)
            {
                if (base.IsValideMove(card, deckGame))
                {
                    list.Add(deckGame);
                }
            }
            if (list.Count > 0)
            {
                // Same column preference as the single-card branch.
                list.Sort(delegate (AbstractDeck a, AbstractDeck b)
                {
                    if (a.cards.Count == 0)
                    {
                        return 1;
                    }
                    if (b.cards.Count == 0)
                    {
                        return -1;
                    }
                    bool aSameSuit = a.GetLastCard().cardColor == card.cardColor;
                    bool bSameSuit = b.GetLastCard().cardColor == card.cardColor;
                    if (aSameSuit && !bSameSuit)
                    {
                        return -1;
                    }
                    if (bSameSuit && !aSameSuit)
                    {
                        return 1;
                    }
                    return a.index.CompareTo(b.index);
                });
                if (card.deck.GetType().Equals(typeof(DeckAs)))
                {
                    card.draggedFromAs = true;
                    InGameUIHandler.Instance.score -= 15;
                }
                AbstractDeck source = card.deck;
                // Picks the first candidate the run fits into. Empty columns sort last and allow
                // one card fewer, because the target itself is one of the empty columns that
                // FreeDecks counted. The loop advances past a candidate only when it is empty and
                // the run exceeds free_count - 1. If every candidate is such a column, the move is
                // refused.
                int j = 0;
                while (j < list.Count && list[j].cards.Count == 0 && card.deck.cards.Count - card.deck.GetIndexOfCard(card) > this.free_count - 1)
                {
                    j++;
                }
                if (j == list.Count)
                {
                    InGameUIHandler.Instance.DisplayText(TextManager.translate["res_cant_move"].Replace("%1s", (this.free_count - 1).ToString()));
                    return false;
                }
                // Adds the run to the target bottom card first, then trims the same number of
                // cards from the top of the source. No score is added for a run.
                for (int i = source.GetIndexOfCard(card); i < source.cards.Count; i++)
                {
                    list[j].AddCard(source.cards[i], true);
                }
                int runLength = source.cards.Count - source.GetIndexOfCard(card);
                for (int k = 0; k < runLength; k++)
                {
                    source.RemoveCard(source.GetLastCard());
                }
                if (!this.movingAuto && this.as_routine == null)
                {
                    this.as_routine = this.AsRoutine(source);
                    base.StartCoroutine(this.as_routine);
                }
                list[j].RecalculatePos(true);
                SoundEventManager.I.Play(AudioCollection.I.sfx_game_move, 0f);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns empty cells plus empty columns plus one, which is the largest stack this class lets
    /// move at once. For example, two empty cells and one empty column give 4.
    /// </summary>
    private int FreeDecks()
    {
        int emptyCells = 0;
        foreach (DeckStocking deckStocking in this.stockDecks)
        {
            if (deckStocking.cards.Count == 0)
            {
                emptyCells++;
            }
        }
        int emptyColumns = 0;
        foreach (DeckGame deckGame in this.gameDecks)
        {
            if (deckGame.cards.Count == 0)
            {
                emptyColumns++;
            }
        }
        return emptyCells + emptyColumns + 1;
    }

    /// <summary>
    /// Moves one card onto a matching foundation if its value is at most one above the lowest
    /// foundation top, adding 10 points, and returns whether it moved. It rejects null, face-down
    /// and foundation cards, and that rejection is what ends AsRoutine's loop.
    /// </summary>
    public override bool MoveAutoAs(CardScript card)
    {
        if (card == null || !card.showing || card.deck.GetType().Equals(typeof(DeckAs)))
        {
            return false;
        }
        // A card pulled down from a foundation stays down until every foundation holds a card and
        // the lowest top is exactly one below it. Example: with a lowest top of 4, a value-5 card
        // is released and its flag cleared.
        if (card.draggedFromAs)
        {
            int lowest = 12;
            foreach (DeckAs deckAs in this.asDecks)
            {
                if (deckAs.cards.Count == 0)
                {
                    return false;
                }
                if (deckAs.GetLastCard().cardValue < lowest)
                {
                    lowest = deckAs.GetLastCard().cardValue;
                }
            }
            if (lowest == card.cardValue - 1)
            {
                card.draggedFromAs = false;
            }
            else
            {
                return false;
            }
        }

        // lowestTop is the lowest foundation top. Any empty foundation makes it 0, so only aces and
        // twos can go up while a foundation is still empty.
        int lowestTop = 12;
        foreach (DeckAs deckAs in this.asDecks)
        {
            if (deckAs.cards.Count == 0)
            {
                lowestTop = 0;
            }
            else if (deckAs.GetLastCard().cardValue < lowestTop)
            {
                lowestTop = deckAs.GetLastCard().cardValue;
            }
        }
        // Example: foundation tops 3, 5, 6 and 4 give lowestTop 3, so only cards up to value 4 are
        // moved automatically.
        foreach (DeckAs deckAs in this.asDecks)
        {
            if (base.IsValideMove(card, deckAs) && card.cardValue <= lowestTop + 1)
            {
                card.RemoveFromDeck();
                InGameUIHandler.Instance.score += 10;
                deckAs.AddCard(card, true);
                SoundEventManager.I.Play(AudioCollection.I.sfx_game_toAs, 0);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps moving the top card of one deck to the foundations, 0.15 seconds apart, with
    /// movingAuto set for the duration. Clearing as_routine at the end lets the next routine start.
    /// </summary>
    public override IEnumerator AsRoutine(AbstractDeck deck)
    {
        this.movingAuto = true;
        while (this.MoveAutoAs(deck.GetLastCard()))
        {
            yield return new WaitForSeconds(0.15f);
        }
        this.movingAuto = false;
        this.as_routine = null;
    }

    /// <summary>
    /// Same sweep over every column in list order, draining each column's eligible top cards before
    /// going on to the next.
    /// </summary>
    private IEnumerator AsRoutine(List<DeckGame> decks)
    {
        this.movingAuto = true;
        foreach (AbstractDeck deck in decks)
        {
            while (this.MoveAutoAs(deck.GetLastCard()))
            {
                yield return new WaitForSeconds(0.15f);
            }
        }
        this.movingAuto = false;
        this.as_routine = null;
    }

    /// <summary>
    /// Allows picking up a stack from startingCard only when the card is marked free, the stack is
    /// no longer than FreeDecks(), and the cards above it form a run. In the run, isSameColor with
    /// startingCard must be false at odd offsets and true at even offsets, and the card at offset d
    /// must have startingCard's value minus d. Example: values 8, 7, 6 with alternating results
    /// pass.
    /// </summary>
    public override bool CanCreateDraggingDeck(AbstractDeck deck, CardScript startingCard)
    {
        if (!startingCard.free)
        {
            return false;
        }
        this.free_count = this.FreeDecks();
        if (startingCard.deck.cards.Count - startingCard.deck.GetIndexOfCard(startingCard) > this.free_count)
        {
            InGameUIHandler.Instance.DisplayText(TextManager.translate["res_cant_move"].Replace("%1s", this.free_count.ToString()));
            return false;
        }
        AbstractDeck abstractDeck = startingCard.deck;
        for (int i = abstractDeck.GetIndexOfCard(startingCard) + 1; i < abstractDeck.cards.Count; i++)
        {
            if ((i - abstractDeck.GetIndexOfCard(startingCard)) % 2 == 0 && !startingCard.isSameColor(abstractDeck.cards[i]))
            {
                return false;
            }
            if ((i - abstractDeck.GetIndexOfCard(startingCard)) % 2 == 1 && startingCard.isSameColor(abstractDeck.cards[i]))
            {
                return false;
            }
            if (abstractDeck.cards[i].cardValue != startingCard.cardValue - (i - abstractDeck.GetIndexOfCard(startingCard)))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An empty foundation takes only an ace (value 0). Otherwise it takes only the next value in
    /// the same cardColor as its top card.
    /// </summary>
    public override bool IsValideMove(CardScript card, DeckAs receiver)
    {
        if (receiver.cards.Count == 0 && card.cardValue == 0)
        {
            return true;
        }
        if (receiver.cards.Count > 0)
        {
            CardScript lastCard = receiver.GetLastCard();
            if (card.cardColor == lastCard.cardColor && lastCard.cardValue == card.cardValue - 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A card or run may land on a column only if CanCreateDraggingDeck allows lifting it. That
    /// check can already show the cannot-move message.
    /// </summary>
    public override bool IsValideMove(CardScript card, DeckGame receiver)
    {
        if (!this.CanCreateDraggingDeck(card.deck, card))
        {
            return false;
        }
        // For an empty column the limit is FreeDecks() - 1, because the target is itself one of
        // the empty columns counted. The size check here applies only when the card sits in a
        // DeckGame outside gameDecks.
        if (receiver.cards.Count == 0)
        {
            int limit = this.FreeDecks() - 1;
            if (card.deck.GetType().Equals(typeof(DeckGame)) && !this.gameDecks.Contains((DeckGame)card.deck) && card.deck.cards.Count > limit)
            {
                InGameUIHandler.Instance.DisplayText(TextManager.translate["res_cant_move"].Replace("%1s", limit.ToString()));
                return false;
            }
            return true;
        }
        else if (receiver.cards.Count > 0)
        {
            CardScript lastCard = receiver.GetLastCard();
            if (!card.isLastCardFromDeck())
            {
                AbstractDeck deck = card.deck;
                Debug.Log("last card " + lastCard + "[" + deck.GetIndexOfCard(card) + "+ 1; i < " + deck.cards.Count + "]");
                for (int i = deck.GetIndexOfCard(card) + 1; i < deck.cards.Count; i++)
                {
                    if ((i - deck.GetIndexOfCard(card)) % 2 == 0 && !card.isSameColor(deck.cards[i]))
                    {
                        return false;
                    }
                    if ((i - deck.GetIndexOfCard(card)) % 2 == 1 && card.isSameColor(deck.cards[i]))
                    {
                        return false;
                    }
                    if (deck.cards[i].cardValue != card.cardValue - (i - deck.GetIndexOfCard(card)))
                    {
                        return false;
                    }
                }
            }
            else
            {
                Debug.Log("card " + card + " is last card...");
            }
            // A non-empty column needs a showing top card that is one higher than the moving card
            // and not isSameColor with it.
            if (!card.isSameColor(lastCard) && lastCard.cardValue == card.cardValue + 1 && lastCard.showing)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks moving card onto receiver together with the cards of _g. The limit drops by one for
    /// an empty receiver, and both _g alone and card's run plus _g must fit within it. The top of
    /// card's deck must also be one above _g's first card with a different cardColor before the
    /// single-stack check runs.
    /// </summary>
    public override bool IsValideMove(CardScript card, DeckGame receiver, DeckGame _g)
    {
        this.free_count = this.FreeDecks();
        if (receiver.cards.Count == 0)
        {
            this.free_count--;
        }
        if (_g.cards.Count > this.free_count)
        {
            return false;
        }
        int runLength = card.deck.cards.Count;
        runLength -= card.deck.GetIndexOfCard(card);
        if (card.deck.GetLastCard().cardValue != _g.GetFirstCard().cardValue + 1 || card.deck.GetLastCard().cardColor == _g.GetFirstCard().cardColor)
        {
            return false;
        }
        if (runLength + _g.cards.Count > this.free_count)
        {
            return false;
        }
        return this.IsValideMove(card, receiver);
    }

    /// <summary>
    /// A cell accepts only the top card of a deck, and only while the cell is empty.
    /// </summary>
    public override bool IsValideMove(CardScript card, DeckStocking receiver)
    {
        return card.deck.GetLastCard() == card && receiver.cards.Count == 0;
    }

    public override bool IsValideMove(CardScript card, DeckStocking receiver, DeckGame _g)
    {
        return card.deck.GetLastCard() == card && receiver.cards.Count == 0;
    }

    /// <summary>
    /// Builds hint objects for moves out of _d, in priority order: its top card to a foundation,
    /// its top card to the preferred column, and, when testBehind is set, a longer face-up stack to
    /// each column. Each hint is a new GameObject under gameBoard with a DeckGame holding copies of
    /// the moving cards, placed where they lie now. Hints that gain nothing are then dropped, and
    /// with n equal to 1 only the first remaining hint is returned.
    /// </summary>
    protected override List<HintScript> testHint(AbstractDeck _d, bool testBehind, int n = 1)
    {
        List<HintScript> list = new List<HintScript>();
        CardScript _cs = _d.GetLastCard();
        foreach (DeckAs deckAs in this.asDecks)
        {
            if (this.IsValideMove(_cs, deckAs))
            {
                GameObject gameObject = new GameObject();
                gameObject.name = "Hint deck";
                gameObject.transform.SetParent(this.gameBoard);
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.position = _cs.deck.transform.TransformPoint(_cs.deck.CalculPosition(_cs.deck.GetIndexOfCard(_cs), _cs.deck.current_y));
                DeckGame deckGame = gameObject.AddComponent<DeckGame>();
                deckGame.InitCards();
                GameObject gameObject2 = Object.Instantiate<GameObject>(Globals.Instance.cardPrefab);
                CardScript component = gameObject2.GetComponent<CardScript>();
                component.Set(_cs);
                gameObject2.name = component.cardValue + " of " + component.cardColor;
                deckGame.AddCard(component, false);
                gameObject2.transform.localScale = Vector3.one;
                deckGame.current_y = _d.current_y;
                deckGame.RecalculatePos(false);
                HintScript hintScript = gameObject.AddComponent<HintScript>();
                hintScript.SetMovingHint(_d, deckAs, deckGame, false);
                list.Add(hintScript);
            }
        }
        // Same column preference as MoveAutoCard; only the best target becomes a hint.
        List<AbstractDeck> targets = new List<AbstractDeck>();
        foreach (DeckGame deckGame2 in this.gameDecks)
        {
            if (this.IsValideMove(_cs, deckGame2))
            {
                targets.Add(deckGame2);
            }
        }
        if (targets.Count > 0)
        {
            targets.Sort(delegate (AbstractDeck a, AbstractDeck b)
            {
                if (a.cards.Count == 0)
                {
                    return 1;
                }
                if (b.cards.Count == 0)
                {
                    return -1;
                }
                bool aSameSuit = a.GetLastCard().cardColor == _cs.cardColor;
                bool bSameSuit = b.GetLastCard().cardColor == _cs.cardColor;
                if (aSameSuit && !bSameSuit)
                {
                    return -1;
                }
                if (bSameSuit && !aSameSuit)
                {
                    return 1;
                }
                return a.index.CompareTo(b.index);
            });
            GameObject gameObject3 = new GameObject();
            gameObject3.name = "Hint deck";
            gameObject3.transform.SetParent(this.gameBoard);
            gameObject3.transform.localScale = Vector3.one;
            gameObject3.transform.position = _cs.deck.transform.TransformPoint(_cs.deck.CalculPosition(_cs.deck.GetIndexOfCard(_cs), _cs.deck.current_y));
            DeckGame deckGame3 = gameObject3.AddComponent<DeckGame>();
            deckGame3.InitCards();
            GameObject gameObject4 = Object.Instantiate<GameObject>(Globals.Instance.cardPrefab);
            CardScript component2 = gameObject4.GetComponent<CardScript>();
            component2.Set(_cs);
            gameObject4.name = component2.cardValue + " of " + component2.cardColor;
            deckGame3.AddCard(component2, false);
            gameObject4.transform.localScale = Vector3.one;
            deckGame3.current_y = _d.current_y;
            deckGame3.RecalculatePos(false);
            HintScript hintScript2 = gameObject3.AddComponent<HintScript>();
            hintScript2.SetMovingHint(_d, targets[0], deckGame3, false);
            list.Add(hintScript2);
        }
        if (testBehind)
        {
            foreach (DeckGame deckGame4 in this.gameDecks)
            {
                bool found = false;
                // Copies start one depth above _d's top card so that the ghost stack draws over
                // it.
                int startDepth = _d.cards[_d.cards.Count - 1].depth + 1;
                List<CardScript> ghosts = new List<CardScript>();
                Vector3 pos = Vector3.zero;
                // Walks down from the top of _d, copying each showing card, until one can legally
                // go to this column. The copies are collected top card first.
                for (int j = _d.cards.Count - 1; j >= 0; j--)
                {
                    CardScript cardScript = _d.cards[j];
                    if (cardScript.showing)
                    {
                        GameObject gameObject5 = Object.Instantiate<GameObject>(Globals.Instance.cardPrefab);
                        CardScript component3 = gameObject5.GetComponent<CardScript>();
                        component3.Set(cardScript);
                        ghosts.Add(component3);
                        gameObject5.name = component3.cardValue + " of " + component3.cardColor;
                        gameObject5.transform.localScale = Vector3.one;
                        if (this.IsValideMove(cardScript, deckGame4))
                        {
                            pos = cardScript.deck.transform.TransformPoint(cardScript.deck.CalculPosition(cardScript.deck.GetIndexOfCard(cardScript), cardScript.deck.current_y));
                            found = true;
                            break;
                        }
                    }
                }
                // A single copy would repeat the top-card hint above, so only stacks of two or
                // more become hints; otherwise the copies are destroyed.
                if (ghosts.Count > 1 && found)
                {
                    GameObject gameObject6 = new GameObject();
                    gameObject6.name = "Hint deck";
                    gameObject6.transform.SetParent(this.gameBoard);
                    gameObject6.transform.localScale = Vector3.one;
                    gameObject6.transform.position = pos;
                    DeckGame deckGame5 = gameObject6.AddComponent<DeckGame>();
                    deckGame5.InitCards();
                    // Adds the copies in reverse so that the hint deck is ordered bottom card
                    // first, like _d.
                    for (int k = ghosts.Count - 1; k >= 0; k--)
                    {
                        deckGame5.AddCard(ghosts[k], false);
                        ghosts[k].transform.localScale = Vector3.one;
                    }
                    deckGame5.current_y = _d.current_y;
                    deckGame5.RecalculatePos(false);
                    for (int m = 0; m < deckGame5.cards.Count; m++)
                    {
                        deckGame5.cards[m].depth = startDepth + m;
                    }
                    HintScript hintScript3 = gameObject6.AddComponent<HintScript>();
                    hintScript3.SetMovingHint(_d, deckGame4, deckGame5, false);
                    list.Add(hintScript3);
                }
                else
                {
                    foreach (CardScript cardScript2 in ghosts)
                    {
                        Object.Destroy(cardScript2.gameObject);
                    }
                }
            }
        }
        List<HintScript> useless = new List<HintScript>();
        foreach (HintScript hintScript4 in list)
        {
            // Drops a stack led by a king (value 12) that makes up its whole column, since it only
            // shifts a complete column elsewhere.
            if (hintScript4.hintDeck.cards[0].cardValue == 12 && hintScript4.startDeck.GetType().Equals(typeof(DeckGame)) && hintScript4.startDeck.cards.Count == hintScript4.hintDeck.cards.Count)
            {
                useless.Add(hintScript4);
            }
            else
            {
                this.free_count = this.FreeDecks();
                // Drops a stack larger than FreeDecks() allows.
                if (hintScript4.hintDeck.cards.Count > this.free_count)
                {
                    useless.Add(hintScript4);
                }
                else
                {
                    // uncovered is the card the move would leave on top of startDeck, clamped to
                    // index 0 when the whole deck moves. The hint is dropped if uncovered is
                    // showing, cannot go to any of the four foundations, and has the same value as
                    // the target's top. Example: moving a 6 off one 7 onto another 7 gains
                    // nothing.
                    CardScript uncovered = hintScript4.startDeck.cards[Mathf.FloorToInt(Mathf.Clamp(hintScript4.startDeck.cards.Count - hintScript4.hintDeck.cards.Count - 1, 0f, hintScript4.startDeck.cards.Count - 1))];
                    bool canGoUp = this.IsValideMove(uncovered, this.asDecks[0]) || this.IsValideMove(uncovered, this.asDecks[1]) || this.IsValideMove(uncovered, this.asDecks[2]) || this.IsValideMove(uncovered, this.asDecks[3]);
                    if (hintScript4.endDeck.GetLastCard() != null && uncovered.cardValue == hintScript4.endDeck.GetLastCard().cardValue && uncovered.showing && !canGoUp)
                    {
                        useless.Add(hintScript4);
                    }
                }
            }
        }
        foreach (HintScript item in useless)
        {
            list.Remove(item);
        }
        if (n == 1)
        {
            for (int l = list.Count - 1; l > 0; l--)
            {
                list.RemoveAt(l);
            }
        }
        return list;
    }

    /// <summary>
    /// True for a top card, or for a card with the same alternating, descending run above it that
    /// CanCreateDraggingDeck checks. Unlike that method, it ignores the free flag and the size
    /// limit.
    /// </summary>
    private bool isCardFree(CardScript card)
    {
        if (card.isLastCardFromDeck())
        {
            return true;
        }
        AbstractDeck deck = card.deck;
        for (int i = deck.GetIndexOfCard(card) + 1; i < deck.cards.Count; i++)
        {
            if ((i - deck.GetIndexOfCard(card)) % 2 == 0 && !card.isSameColor(deck.cards[i]))
            {
                return false;
            }
            if ((i - deck.GetIndexOfCard(card)) % 2 == 1 && card.isSameColor(deck.cards[i]))
            {
                return false;
            }
            if (deck.cards[i].cardValue != card.cardValue - (i - deck.GetIndexOfCard(card)))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// For each column, shows the ranks that could be built on it, 0.22 units below it. An empty
    /// column gets every rank from K down to A on a Heart label; otherwise the column gets every
    /// rank below its top card's value, in that card's cardColor. Values map to labels as 0 to A,
    /// 10 to J, 11 to Q and 12 to K, and any other value v to v + 1. A top card of value 10
    /// therefore lists 10 down to 2, then A.
    /// </summary>
    public override void DisplayColorHint()
    {
        List<string> list = new List<string>();
        foreach (DeckGame deckGame in this.gameDecks)
        {
            list.Clear();
            if (deckGame.cards.Count <= 0)
            {
                for (int i = 12; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        list.Add("A");
                    }
                    else if (i == 10)
                    {
                        list.Add("J");
                    }
                    else if (i == 11)
                    {
                        list.Add("Q");
                    }
                    else if (i == 12)
                    {
                        list.Add("K");
                    }
                    else
                    {
                        list.Add((i + 1).ToString());
                    }
                }
                Vector3 position = deckGame.transform.position;
                position.y -= 0.22f;
                InGameUIHandler.Instance.CreateColorUI(position, list, CardScript.eColor.Heart, true);
            }
            else
            {
                CardScript lastCard = deckGame.GetLastCard();
                for (int j = lastCard.cardValue - 1; j >= 0; j--)
                {
                    if (j == 0)
                    {
                        list.Add("A");
                    }
                    else if (j == 10)
                    {
                        list.Add("J");
                    }
                    else if (j == 11)
                    {
                        list.Add("Q");
                    }
                    else if (j == 12)
                    {
                        list.Add("K");
                    }
                    else
                    {
                        list.Add((j + 1).ToString());
                    }
                }
                Vector3 position = lastCard.transform.position;
                position.y -= 0.22f;
                InGameUIHandler.Instance.CreateColorUI(position, list, lastCard.cardColor, true);
            }
        }
    }

    /// <summary>
    /// Whenever the game has started and nothing is dragging or auto-moving, starts a sweep of all
    /// columns. A sweep with nothing to move finishes inside StartCoroutine and clears as_routine,
    /// so in that case the cells are swept in the same frame; otherwise they wait for a later
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (!this.started || this.movingAuto || this.dragging || this.as_routine != null)
        {
            return;
        }
        this.as_routine = this.AsRoutine(this.gameDecks);
        base.StartCoroutine(this.as_routine);
        foreach (DeckStocking deckStocking in this.stockDecks)
        {
            if (deckStocking.cards.Count > 0 && !this.movingAuto && this.as_routine == null)
            {
                this.as_routine = this.AsRoutine(deckStocking);
                base.StartCoroutine(this.as_routine);
            }
        }
    }

    /// <summary>
    /// Rebuilds the saved position from the Globals cardState dictionaries, which are keyed by slot
    /// number 0 to 51 as a string. Cards are gathered from columns, cells and foundations, then
    /// every deck is emptied. Card object i takes slot i's deck, suit and value, and each deck is
    /// refilled in saved position order. Exactly 52 cards must be on the board, since list[i] is
    /// read for every slot.
    /// </summary>
    public override void loadGame()
    {
        List<CardScript> list = new List<CardScript>();
        foreach (DeckGame deckGame in this.gameDecks)
        {
            foreach (CardScript item in deckGame.cards)
            {
                list.Add(item);
            }
        }
        foreach (DeckStocking deckStocking in this.stockDecks)
        {
            foreach (CardScript item2 in deckStocking.cards)
            {
                list.Add(item2);
            }
        }
        foreach (DeckAs deckAs in this.asDecks)
        {
            foreach (CardScript item3 in deckAs.cards)
            {
                list.Add(item3);
            }
        }
        foreach (DeckStocking deckStocking2 in this.stockDecks)
        {
            deckStocking2.cards.Clear();
        }
        foreach (DeckGame deckGame2 in this.gameDecks)
        {
            deckGame2.cards.Clear();
        }
        foreach (DeckAs deckAs2 in this.asDecks)
        {
            deckAs2.cards.Clear();
        }
        Debug.Log(list.Count);
        // Groups cards by saved deck index so that each deck can be refilled in order.
        Dictionary<int, List<CardScript>> dictionary = new Dictionary<int, List<CardScript>>();
        for (int i = 0; i < 52; i++)
        {
            if (dictionary.ContainsKey(Globals.Instance.cardStateDeck[i.ToString()]))
            {
                dictionary[Globals.Instance.cardStateDeck[i.ToString()]].Add(list[i]);
            }
            else
            {
                List<CardScript> list2 = new List<CardScript>();
                list2.Add(list[i]);
                dictionary.Add(Globals.Instance.cardStateDeck[i.ToString()], list2);
            }
            CardScript cardScript = list[i];
            cardScript.deck = base.GetDeckWithIndex(Globals.Instance.cardStateDeck[i.ToString()]);
            cardScript.cardColor = (CardScript.eColor) Globals.Instance.cardStateColor[i.ToString()];
            cardScript.cardValue = Globals.Instance.cardStateValue[i.ToString()];
            cardScript.showing = true;
            // index is set to the slot number so that the sort below can look up each card's saved
            // position.
            cardScript.index = i;
            cardScript.name = cardScript.cardValue + " of " + cardScript.cardColor + " " + Globals.Instance.cardStateIndexInDeck[i.ToString()];
        }
        foreach (KeyValuePair<int, List<CardScript>> keyValuePair in dictionary)
        {
            keyValuePair.Value.Sort((CardScript x, CardScript y) => Globals.Instance.cardStateIndexInDeck[x.index.ToString()].CompareTo(Globals.Instance.cardStateIndexInDeck[y.index.ToString()]));
            foreach (CardScript cardScript2 in keyValuePair.Value)
            {
                cardScript2.deck.AddCard(cardScript2, false);
            }
        }
    }

    /// <summary>
    /// Same rebuild as loadGame, but from the cardInitial dictionaries, which restores the deal. It
    /// also sets foundation card depths, calls CheckFreeDeck and returns a GameState built from the
    /// restored board.
    /// </summary>
    public override GameState loadOriginalState()
    {
        List<CardScript> list = new List<CardScript>();
        foreach (DeckGame deckGame in this.gameDecks)
        {
            foreach (CardScript item in deckGame.cards)
            {
                list.Add(item);
            }
        }
        foreach (DeckStocking deckStocking in this.stockDecks)
        {
            foreach (CardScript item2 in deckStocking.cards)
            {
                list.Add(item2);
            }
        }
        foreach (DeckAs deckAs in this.asDecks)
        {
            foreach (CardScript item3 in deckAs.cards)
            {
                list.Add(item3);
            }
        }
        foreach (DeckStocking deckStocking2 in this.stockDecks)
        {
            deckStocking2.cards.Clear();
        }
        foreach (DeckGame deckGame2 in this.gameDecks)
        {
            deckGame2.cards.Clear();
        }
        foreach (DeckAs deckAs2 in this.asDecks)
        {
            deckAs2.cards.Clear();
        }
        Dictionary<int, List<CardScript>> dictionary = new Dictionary<int, List<CardScript>>();
        for (int i = 0; i < 52; i++)
        {
            if (dictionary.ContainsKey(Globals.Instance.cardInitialDeck[i.ToString()]))
            {
                dictionary[Globals.Instance.cardInitialDeck[i.ToString()]].Add(list[i]);
            }
            else
            {
                List<CardScript> list2 = new List<CardScript>();
                list2.Add(list[i]);
                dictionary.Add(Globals.Instance.cardInitialDeck[i.ToString()], list2);
            }
            CardScript cardScript = list[i];
            cardScript.deck = base.GetDeckWithIndex(Globals.Instance.cardInitialDeck[i.ToString()]);
            cardScript.cardColor = (CardScript.eColor) Globals.Instance.cardInitialColor[i.ToString()];
            cardScript.cardValue = Globals.Instance.cardInitialValue[i.ToString()];
            cardScript.showing = true;
            cardScript.index = i;
            cardScript.name = cardScript.cardValue + " of " + cardScript.cardColor + " " + Globals.Instance.cardInitialIndexInDeck[i.ToString()];
        }
        foreach (KeyValuePair<int, List<CardScript>> keyValuePair in dictionary)
        {
            keyValuePair.Value.Sort((CardScript x, CardScript y) => Globals.Instance.cardInitialIndexInDeck[x.index.ToString()].CompareTo(Globals.Instance.cardInitialIndexInDeck[y.index.ToString()]));
            foreach (CardScript cardScript2 in keyValuePair.Value)
            {
                cardScript2.deck.AddCard(cardScript2, false);
                if (cardScript2.deck.GetType().Equals(typeof(DeckAs)))
                {
                    // Gives each foundation its own depth band of 13: the card at position p on
                    // foundation f gets p + 13 * f. For example, position 2 on foundation 3 gets
                    // 41.
                    cardScript2.depth = cardScript2.deck.GetIndexOfCard(cardScript2) + 13 * this.asDecks.IndexOf((DeckAs)cardScript2.deck);
                }
            }
        }
        this.CheckFreeDeck();
        return new GameState(this);
    }
}
