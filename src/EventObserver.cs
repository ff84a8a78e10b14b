public interface EventObserver
{
    void HandleEvent(EventObject eventObject);
}

/// <summary>
/// An event id with its payload; the id tables are in EventIds.cs.
/// </summary>
public class EventObject
{
    public int m_eventId;
    public object m_eventObject;

    public EventObject(int eventId, object eventObject)
    {
        m_eventId = eventId;
        m_eventObject = eventObject;
    }
}
