/// <summary>
/// Holds a message and option labels set once in the constructor, without accessors.
/// </summary>
public class MonetizationContent
{
    private string message;
    private string[] monetizationOptionLabels;

    public MonetizationContent(string message, string[] optionLabels)
    {
        this.message = message;
        this.monetizationOptionLabels = optionLabels;
    }
}
