/// <summary>
/// Holds one payline's outcome: line number, coins won, the reel symbols with pay flags, and
/// whether it won.
/// </summary>
public class PayLine
{
    public int lineNo;
    public int winCoins;
    public PayLineSymbol[] symbols;
    public bool isWin;
    
    public class PayLineSymbol
    {
        public SlotsConstants.Symbols symbol;
        public bool iSPaySymbol;
    }
}

public class PayLineResult
{
    public PayLine[] payLineResults;
}
