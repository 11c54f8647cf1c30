/*
 * Routes game events by exact runtime type through a lazily created singleton. AddListener wraps
 * each typed handler in an untyped one that casts back to T, remembers the wrapper under the
 * original delegate, and chains it onto the multicast delegate for T. RemoveListener uses that
 * lookup to unchain the wrapper, and Raise invokes the chain for the event's own type.
 */
using System;
using System.Collections.Generic;

public class Events {

	public delegate void EventDelegate<T>(T e) where T : GameEvent;
	private delegate void EventDelegate(GameEvent e);
	
	private Dictionary <Type, EventDelegate> delegates
		= new Dictionary <Type, EventDelegate>();
	private Dictionary <Delegate, EventDelegate> delegateLookup
		= new Dictionary <Delegate, EventDelegate>();
	
	#region Singleton
	
	public static Events Instance
	{
		get{
			if(_instanceInternal == null)
				_instanceInternal = new Events();
			return _instanceInternal;
		}
	}
	
	private static Events _instanceInternal = null;
	
	#endregion
	
	public void AddListener <T> (EventDelegate<T> del) where T : GameEvent
	{
		// Equal delegates, such as two built from the same method and target, are added only once.
		if (delegateLookup.ContainsKey(del))
			return;
		
		EventDelegate internalDelegate = (e) => del((T)e);
		delegateLookup[del] = internalDelegate;
		
		EventDelegate tempDel;
		if (delegates.TryGetValue(typeof(T), out tempDel))
		{
			delegates[typeof(T)] = tempDel += internalDelegate;
		}
		else
		{
			delegates[typeof(T)] = internalDelegate;
		}
	}
	
	public void RemoveListener <T> (EventDelegate<T> del) where T : GameEvent
	{
		EventDelegate internalDelegate;
		if (delegateLookup.TryGetValue(del, out internalDelegate))
		{
			EventDelegate tempDel;
			if (delegates.TryGetValue(typeof(T), out tempDel))
			{
				tempDel -= internalDelegate;
				if (tempDel == null)
				{
					delegates.Remove(typeof(T));
				}
				else
				{
					delegates[typeof(T)] = tempDel;
				}
			}
			
			delegateLookup.Remove(del);
		}
	}

	public void Raise(GameEvent e)
	{
		EventDelegate del;
		// Lookup uses e.GetType(), so handlers registered for a base type such as GameEvent do not
		// receive subclass events.
		if (delegates.TryGetValue(e.GetType(),out del))
		{            
		    del(e);
		}
	}
}
