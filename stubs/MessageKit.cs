// Small replacement for Prime31's MessageKit, which can't be had here: int messages and their
// observers, with only the members that src/ calls.
using System;
using System.Collections.Generic;

namespace Prime31.MessageKit
{
	public static class MessageKit
	{
		static Dictionary<int, List<Action>> s_observers = new Dictionary<int, List<Action>>();

		public static void addObserver( int _messageType, Action _handler )
		{
			if ( !s_observers.ContainsKey( _messageType ) ) s_observers[ _messageType ] = new List<Action>();
			s_observers[ _messageType ].Add( _handler );
		}

		/// <summary>
		/// Calls the message's observers in order; one added during a post waits for the next post.
		/// </summary>
		public static void post( int _messageType )
		{
			if ( s_observers.TryGetValue( _messageType, out List<Action> observers ) )
				foreach ( Action observer in observers.ToArray() ) observer();
		}
	}
}
