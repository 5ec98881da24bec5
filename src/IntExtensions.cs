/// <summary>
/// Extension form of Global.ConvertToStringWithComma, callable as value.ConvertToStringWithComma().
/// </summary>
public static class IntExtensions
{
    public static string ConvertToStringWithComma(this int value)
    {
        return Global.ConvertToStringWithComma(value);
    }
}
