/// <summary>
/// Carries a monetization message with its option labels, plus shop title, description, item info
/// and costs, all set only in the constructor. The getters return the stored arrays themselves, so
/// callers share and can change their contents.
/// </summary>
public class MonetizationInfo
{
    private string message;
    private string[] monetizationOptionLabels;

    #region  shop info
    private string shopTitle;
    private string shopDescription;
    private string[] actualItemInfo;
    private string[] actualCost;

    #endregion

    public MonetizationInfo(string message, string[] optionLabels, string shopTitle, string shopDescription, string[] actualItemInfo, string[] actualCost)
    {
        this.message = message;
        this.monetizationOptionLabels = optionLabels;

        this.shopTitle = shopTitle;
        this.shopDescription = shopDescription;
        this.actualItemInfo = actualItemInfo;
        this.actualCost = actualCost;
    }

    /// <summary>
    /// Reads Length directly, so a null labels array passed to the constructor makes this throw.
    /// </summary>
    public int GetOptionNum()
    {
        return monetizationOptionLabels.Length;
    }

    #region Getter for Monetization Message, content, option labels
    public string GetMonetizationMessage()
    {
        return message;
    }

    public string[] GetOptionLabels()
    {
        return monetizationOptionLabels;
    }
    #endregion

    #region Getter for shop title, description, item info, cost

    public string GetShopTitle()
    {
        return shopTitle;
    }

    public string GetShopDescription()
    {
        return shopDescription;
    }

    public string[] GetActualItemInfo()
    {
        return actualItemInfo;
    }

    public string[] GetActualCost()
    {
        return actualCost;
    }
    #endregion
}
