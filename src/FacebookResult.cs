using Parse;
using LitJson;

/// <summary>
/// FacebookResult class which contain result and error message
/// </summary>
public class FacebookResult<T>
{
    public NetworkingEvent NetworkingEvent;
    public T Result;
    public string Error;
}
