using System.Collections.Generic;

/// <summary>
/// The game's texts by key; %1s and %2s are replaced by the caller.
/// </summary>
public static class TextManager
{
    public static Dictionary<string, string> translate = new Dictionary<string, string>
    {
        { "app_name", "FreeCell" },
        { "res_cant_move", "You can only move %1s cards at once" },
        { "res_draw_hint", "Draw a card" },
        { "res_stock_hint", "No more cards in the stock" },
        { "res_moves_hint", "Hint %1s of %2s" },
        { "res_score_", "Score: %2s" },
        { "res_winning_streak", "Winning streak: %1s" },
    };
}
