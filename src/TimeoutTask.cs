/*
 * Holds a coroutine task, an event name, a timeout callback and a seconds count.
 */
using System;

public class TimeoutTask
{
    public CoroutineTask Task;
    public string EventName;
    public Action OnTimeout;
    public int TimoutSeconds;
}
