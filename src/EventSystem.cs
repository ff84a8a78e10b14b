/*
 * Routes integer event ids to per-id observer lists; dispatch calls HandleEvent on each observer
 * registered for the event's id, in subscription order.
 */
using System.Collections.Generic;

public class EventSystem : RegisterAble<int, List<EventObserver>>
{
    public EventSystem()
    {
    }

    public static EventSystem GetSingleton()
    {
        return Singleton<EventSystem>.GetSingleton();
    }

    public void SubscribeEvent(int eventId, EventObserver eventObserver)
    {
        List<EventObserver> observers = GetByKey(eventId);

        // The list is created and registered only on the first subscription for an id; subscribing
        // the same observer twice makes it handle each event twice.
        if (observers == null)
        {
            observers = new List<EventObserver>();
            Register(eventId, observers);
        }

        observers.Add(eventObserver);
    }

    public void UnSubscribeEvent(int eventId, EventObserver eventObserver)
    {
        List<EventObserver> observers = GetByKey(eventId);

        if (observers != null)
        {
            observers.Remove(eventObserver);
        }
    }

    public void DispatchEvent(EventObject eventObject)
    {
        List<EventObserver> observers = GetByKey(eventObject.m_eventId);

        if (observers != null)
        {
            // Iterating a copy lets handlers subscribe or unsubscribe during HandleEvent without
            // modifying the list being enumerated, which would throw.
            List<EventObserver> observersTemp = new List<EventObserver>();

            foreach (EventObserver eventObserver in observers)
            {
                observersTemp.Add(eventObserver);
            }

            foreach (EventObserver observer in observersTemp)
            {
                observer.HandleEvent(eventObject);
            }
        }
    }
}
