/*
 * Turns typed commands into the calls a player's input would make (button and toggle listeners,
 * card click and drag handlers), then advances game time and prints what is visible as text. Find
 * searches only the objects Shown keeps, so click and toggle reach only what Screen prints. Piles
 * are looked up among all decks, shown or not.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Girls.Cards;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's side: typed commands go to the buttons, toggles and cards on screen, then one second of game
/// time runs; the screen is printed as text.
/// </summary>
public static class Host
{
    public const string Commands = "click NAME | toggle NAME | tap PILE [N] | drag PILE N PILE | wait SECONDS | away | back | quit";

    /// <summary>
    /// Runs one command and the game time after it; returns what went wrong, or null.
    /// </summary>
    public static string Do(string line)
    {
        string[] w = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Every command but wait runs one second of game time. Wait replaces that second, so "wait
        // 2.5" runs 2.5 seconds and does nothing else.
        float seconds = 1f;
        switch (w[0])
        {
            case "click":
                Button button = Find<Button>(w[1]);
                if (button == null)
                    return "no button " + w[1] + " on screen";
                button.onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = Find<Toggle>(w[1]);
                if (toggle == null)
                    return "no toggle " + w[1] + " on screen";
                // Setting isOn flips the toggle and raises its onValueChanged listeners, as a
                // player's tap would.
                toggle.isOn = !toggle.isOn;
                break;
            case "tap":
                CardScript card = Card(w[1], w.Length > 2 ? w[2] : null);
                if (card == null)
                    return "no such card";
                card.OnPointerClick(new PointerEventData(EventSystem.current));
                break;
            case "drag":
                // Both lookups need four words. With fewer, dragged and target stay null and the
                // usage text is returned without running time.
                CardScript dragged = w.Length > 3 ? Card(w[1], w[2]) : null;
                AbstractDeck target = w.Length > 3 ? Deck(w[3]) : null;
                if (dragged == null || target == null)
                    return "usage: drag PILE N PILE";
                // One event object serves the whole drag. OnBeginDrag lifts the card and those
                // above it, and pointerEnter is then pointed at the target pile, which OnEndDrag
                // reads to choose where they land. If the rule refuses the drag, OnEndDrag finds
                // nothing held and does nothing, yet Do still returns null.
                PointerEventData data = new PointerEventData(EventSystem.current);
                dragged.OnBeginDrag(data);
                data.pointerEnter = target.gameObject;
                dragged.OnEndDrag(data);
                break;
            case "wait":
                // The invariant culture makes a decimal point parse on any machine. A non-number
                // throws, and Program prints that as an error.
                seconds = float.Parse(w[1], CultureInfo.InvariantCulture);
                break;
            case "away":
            case "back":
                SceneManager.SendApplicationPause(w[0] == "away");
                break;
            default:
                return "commands: " + Commands;
        }
        SceneManager.Run(seconds);
        return null;
    }

    /// <summary>
    /// Returns the first match in Shown's depth-first order, so with duplicate names the earlier
    /// branch wins.
    /// </summary>
    public static T Find<T>(string name) where T : Component
    {
        foreach (GameObject go in Shown())
            if (go.name == name && go.GetComponent<T>() != null)
                return go.GetComponent<T>();
        return null;
    }

    public static AbstractDeck Deck(string name)
    {
        // Covers every AbstractDeck, so a pile Screen leaves out can still be tapped or dragged.
        // With duplicate names the first one found wins.
        foreach (AbstractDeck d in Object.FindObjectsOfType<AbstractDeck>())
            if (d.name == name)
                return d;
        return null;
    }

    // N counts from 1 at the bottom of the pile; the top card by default.
    public static CardScript Card(string pile, string n)
    {
        AbstractDeck d = Deck(pile);
        if (d == null)
            return null;
        // Example: "tap c3 2" gives i = 1, the second card from the bottom. An N of zero, an N
        // past the top, or an empty pile gives null.
        int i = n == null ? d.cards.Count - 1 : int.Parse(n) - 1;
        return i >= 0 && i < d.cards.Count ? d.cards[i] : null;
    }

    public static string Label(CardScript c)
    {
        // Ranks run from 0 for the ace to 12 for the king, and suit letters follow the eColor
        // order. Value 9 of Heart prints TH, and a face-down card prints ## whatever it is.
        return c.showing ? "A23456789TJQK"[c.cardValue] + "" + "CDHS"[(int)c.cardColor] : "##";
    }

    public static string Cards(AbstractDeck d)
    {
        List<string> labels = new List<string>();
        foreach (CardScript c in d.cards)
            labels.Add(Label(c));
        return labels.Count == 0 ? "--" : string.Join(" ", labels);
    }

    // What a player sees: active, not under a CanvasGroup at alpha 0, not moved off the top of the screen.
    // Piles and colour hints are read as a whole.
    static List<GameObject> Shown()
    {
        List<GameObject> shown = new List<GameObject>();
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                Collect(t.gameObject, shown);
        return shown;
    }

    static void Collect(GameObject go, List<GameObject> shown)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // A rejected object ends the walk of its whole branch, so children of a hidden panel never
        // appear.
        if (!go.activeInHierarchy || go.transform.position.y > 0 || (group != null && group.alpha == 0))
            return;
        shown.Add(go);
        // The pile or hint stays in the list, but its children are not walked. Cards and hint
        // labels are printed only through Cards and ColorHint.
        if (go.name == "colorhint" || go.GetComponent<AbstractDeck>() != null)
            return;
        for (int i = 0; i < go.transform.childCount; i++)
            Collect(go.transform.GetChild(i).gameObject, shown);
    }

    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        List<string> buttons = new List<string>();
        AbstractRule rule = Object.FindObjectOfType<AbstractRule>();
        foreach (GameObject go in Shown())
        {
            Text text = go.GetComponent<Text>();
            Toggle toggle = go.GetComponent<Toggle>();
            if (text != null && text.enabled)
                sb.AppendLine(go.name + ": " + text.text);
            if (go.GetComponent<Button>() != null)
                buttons.Add(go.name);
            if (toggle != null)
                buttons.Add(go.name + (toggle.isOn ? "[x]" : "[ ]"));
            if (go.name == "colorhint")
                sb.AppendLine(ColorHint(go, rule));
        }
        sb.AppendLine("buttons: " + string.Join(" ", buttons));
        // gameDecks is only set once GenerateBoard has made the decks, so on other screens only
        // texts and buttons print.
        if (rule != null && rule.gameDecks != null)
        {
            foreach (AbstractDeck d in rule.stockDecks)
                sb.Append(d.name + " " + Cards(d) + "  ");
            foreach (AbstractDeck d in rule.asDecks)
                sb.Append(" " + d.name + " " + (d.cards.Count == 0 ? "--" : Label(d.GetLastCard())));
            sb.AppendLine();
            foreach (AbstractDeck d in rule.gameDecks)
                sb.AppendLine(d.name + ": " + Cards(d));
            foreach (HintScript h in Object.FindObjectsOfType<HintScript>())
                sb.AppendLine("hint: " + Cards(h.hintDeck) + " from " + h.startDeck.name + " to " + h.endDeck.name);
            sb.AppendLine("board bottom offset: " + ((RectTransform)rule.gameBoard).offsetMin.y + " (above the ad banner)");
        }
        return sb.ToString();
    }

    // The values a colour hint lists for the column under it, red or black.
    static string ColorHint(GameObject go, AbstractRule rule)
    {
        string column = "";
        // A column matches only when its x equals the hint's x exactly. If none matches the label
        // stays empty, and if several match the last one wins.
        foreach (AbstractDeck d in rule.gameDecks)
            if (d.transform.position.x == go.transform.position.x)
                column = d.name;
        StringBuilder sb = new StringBuilder("colour hint " + column + ":");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Text t = go.transform.GetChild(i).GetComponentInChildren<Text>();
            // A red channel above 0.5 marks the value red. Anything else prints as black.
            sb.Append(" " + t.text + (t.color.r > 0.5f ? "(red)" : "(black)"));
        }
        return sb.ToString();
    }
}
