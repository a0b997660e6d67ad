/*
 * Maps levels 1 and 2 to their tutorial popups and every other level to Other.
 */
using SolneDex.UI;

namespace SolneDex.Bubble.DB
{
public class ToturialLevelInfo : Singleton<ToturialLevelInfo>
{
    public UIPopupNameType GetToturialPopupTypeByLevel(int level) => level switch
    {
        1 => UIPopupNameType.Toturial1,
        2 => UIPopupNameType.Toturial2,
        _ => UIPopupNameType.Other,
    };
}
}
