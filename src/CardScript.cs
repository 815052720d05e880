/*
 * Both handlers act only once the rule has started and while the game is not paused, and they
 * report a successful move to MainScript.OnMove. A drag moves cards out of their pile into a
 * temporary DeckGame, so while they are held their deck field points there. The drop relies on
 * that when the rule checks single-card targets.
 */
using Girls.Cards;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One card. A tap plays it where the rule finds best; a drag carries it and the cards above it to the
/// pile it is dropped on.
/// </summary>
public class CardScript : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// The order gives Club 0 to Spade 3, which Host's suit letters follow. Diamond and Heart count
    /// as red.
    /// </summary>
    public enum eColor { Club, Diamond, Heart, Spade }

    public eColor cardColor;
    public int cardValue;
    public int index;
    public bool showing;
    public bool free;
    public int depth;
    public AbstractDeck deck;
    public MainScript ms;
    public bool draggedFromAs;

    private AbstractDeck dragSource;
    private DeckGame dragDeck;

    public bool isLastCardFromDeck()
    {
        return deck.GetLastCard() == this;
    }

    public bool isSameColor(CardScript other)
    {
        return IsRed() == other.IsRed();
    }

    private bool IsRed()
    {
        return cardColor == eColor.Diamond || cardColor == eColor.Heart;
    }

    public void RemoveFromDeck()
    {
        deck.RemoveCard(this);
    }

    public void Set(CardScript other)
    {
        cardColor = other.cardColor;
        cardValue = other.cardValue;
        showing = other.showing;
    }

    private bool Playing()
    {
        return ms.rule.started && !ms.paused;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Playing() && ms.rule.MoveAutoCard(this))
        {
            ms.OnMove();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!Playing() || !ms.rule.CanCreateDraggingDeck(deck, this))
        {
            return;
        }
        dragSource = deck;
        // The temporary pile hangs on the board at the card's position and uses the source's
        // spacing, so the held cards keep their layout.
        GameObject go = new GameObject("Dragging deck");
        go.transform.SetParent(ms.rule.gameBoard);
        go.transform.position = transform.position;
        dragDeck = go.AddComponent<DeckGame>();
        dragDeck.InitCards();
        dragDeck.current_y = dragSource.current_y;
        int first = dragSource.GetIndexOfCard(this);
        // Removing at the same index brings the next card down into it. Dragging the third of five
        // cards moves cards 3, 4 and 5, in that order.
        while (dragSource.cards.Count > first)
        {
            CardScript card = dragSource.cards[first];
            dragSource.RemoveCard(card);
            dragDeck.AddCard(card, false);
        }
        ms.rule.dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (dragDeck == null)
        {
            return;
        }
        AbstractDeck target = eventData.pointerEnter == null ? null : eventData.pointerEnter.GetComponent<AbstractDeck>();
        // Cards go back to the source when dropped on it, on a non-pile, or where the rule
        // refuses. Because card.deck is now the temporary pile, a foundation or free cell accepts
        // only a one-card drag.
        bool moved = target != null && target != dragSource && ms.rule.IsValideMove(this, target);
        AbstractDeck to = moved ? target : dragSource;
        // A king laid in an empty column earns 5 points.
        if (moved && cardValue == 12 && target is DeckGame && target.cards.Count == 0)
        {
            // The count is read before the cards are added below, so the column is still empty.
            // With the 10 that follows, a king on an empty column earns 15 in all.
            InGameUIHandler.Instance.score += 5;
        }
        foreach (CardScript card in dragDeck.cards)
        {
            to.AddCard(card, true);
        }
        // Re-places every card of the receiving pile, so positions and depths run from 0 again.
        to.RecalculatePos(true);
        Destroy(dragDeck.gameObject);
        dragDeck = null;
        ms.rule.dragging = false;
        if (moved)
        {
            InGameUIHandler.Instance.score += 10;
            // A card pulled down from a foundation costs 15 and is kept from going straight back up.
            draggedFromAs = dragSource is DeckAs;
            // From a foundation the net change is 10 minus 15, a loss of 5.
            if (draggedFromAs)
            {
                InGameUIHandler.Instance.score -= 15;
            }
            ms.OnMove();
        }
    }
}
