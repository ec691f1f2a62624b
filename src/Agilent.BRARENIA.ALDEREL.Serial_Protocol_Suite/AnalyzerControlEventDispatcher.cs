namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	using System;
	using System.Collections;

	/// <summary>
	/// Class for args, that are passed by analyzer control event.
	/// </summary>
	public class AnalyzerControlEventArgs : EventArgs
	{
		/// <summary>
		/// Type of analyzer control event
		/// </summary>
		public enum AnalyzerControlEventType
		{
			/// <summary>
			/// Set line feed int arguments.
			/// </summary>
			SetLineFeed,

			/// <summary>
			/// Show or hide column chooser - no arguments.
			/// </summary>
			ShowHideChooser,

			/// <summary>
			/// Cursor to packet in arguments (packet nr is zero based).
			/// </summary>
			SetCursorToPacketNr,

			/// <summary>
			/// Show Column chooser - no arguments
			/// </summary>
			ShowColumnChooser,

			/// <summary>
			/// Set layer(0-2) in arguments
			/// </summary>
			SetLayer,

			/// <summary>
			/// Show Color chooser - no arguments
			/// </summary>
			ShowColorChooser,
			
			/// <summary>
			/// Search for next error - no arguments
			/// </summary>
			SearchNextError,

			/// <summary>
			/// Search for previous error - no arguments
			/// </summary>
			SearchPrevError,

			/// <summary>
			/// maximize field (Index of Control in Name in arguments) - in ArrayList
			/// </summary>
			HideField,

			/// <summary>
			/// Expand nodes at layer - layer in arguments
			/// </summary>
			ExpandAll,

			/// <summary>
			/// Collapse nodes at layer - layer in arguments
			/// </summary>
			CollapseAll,

			/// <summary>
			/// Configuration changed - no arguments
			/// </summary>
			ConfigurationChanged,

			/// <summary>
			/// select bundle of packets (int[] in arguments)
			/// </summary>
			SelectPackets
		}

		private AnalyzerControlEventType type;
		private object arguments;

		/// <summary>
		/// Event, see AnalyzerControlEventType
		/// </summary>
		public AnalyzerControlEventType Type
		{
			get { return type;}
		}

		/// <summary>
		/// Arguments for a given event (see AnalyzerControlEventType)
		/// </summary>
		public object Arguments
		{
			get{ return arguments; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Event Type</param>
		/// <param name="arguments">Arguments</param>
		public AnalyzerControlEventArgs(AnalyzerControlEventType type, object arguments)
		{
			this.type = type;
			this.arguments = arguments;
		}
	}


	/// <summary>
	/// class to dispatch analyzer control events
	/// </summary>
	public class AnalyzerControlEventDispatcher
	{
		/// <summary>
		/// Registered views in the order they were added; events are forwarded in this order.
		/// </summary>
		private ArrayList _analyzerControls = new ArrayList();
		private AnalyzerControlEventHandler _analyzerControlEventHandler = null;

		/// <summary>
		/// Constructor 
		/// </summary>
		public AnalyzerControlEventDispatcher()
		{
			// One shared handler instance is attached to every control, so Remove and Clear detach
			// the same delegate that Add attached.
			_analyzerControlEventHandler = new AnalyzerControlEventHandler( control_AnalyzerControlEvent );
		}

		/// <summary>
		/// Add control to event dispatcher
		/// </summary>
		/// <param name="control"></param>
		/// <returns>the analyzercontrols index or -1 if element can't be added</returns>
		public int Add(AnalyzerControl control)
		{
			// There is no duplicate check: adding a control twice subscribes it twice and lists it
			// twice, so it receives each broadcast twice.
			control.AnalyzerControlEvent += _analyzerControlEventHandler;
			return _analyzerControls.Add( control );
		}

		/// <summary>
		/// Clear event disptacher
		/// </summary>
		public void Clear()
		{
			foreach( AnalyzerControl control in _analyzerControls )
			{
				control.AnalyzerControlEvent -= _analyzerControlEventHandler;
			}
			
			_analyzerControls.Clear();
		}

		/// <summary>
		/// Remove control from event dispatcher
		/// </summary>
		/// <param name="control"></param>
		public void Remove(AnalyzerControl control)
		{
			// Detaches one subscription and removes only the first matching entry; a control that
			// is not registered is ignored.
			control.AnalyzerControlEvent -= _analyzerControlEventHandler;
			_analyzerControls.Remove( control );
		}

		/// <summary>
		/// Send null event to event dispatcher
		/// </summary>
		/// <param name="sender">Event initiator</param>
		/// <param name="e">Event args</param>
		public void SendEvent(object sender, AnalyzerControlEventArgs e)
		{
			// If the sender is not a registered control, for example null, every registered
			// control receives the event.
			control_AnalyzerControlEvent( sender, e );
		}

		private void control_AnalyzerControlEvent(object sender, AnalyzerControlEventArgs e)
		{
			// Calling Add, Remove or Clear from within a control's SendEvent changes the list
			// during this loop, and the ArrayList enumerator then throws.
			foreach( AnalyzerControl control in _analyzerControls )
			{
				// Reference comparison: the originating control is skipped so it does not get its
				// own event back.
				if( control != sender)
				{
					control.SendEvent (sender, e );
				}
			}
		}


	}

	// Delegates für Events Handler
	/// <summary>
	/// Delegate for analyzer control event handler
	/// </summary>
	public delegate void AnalyzerControlEventHandler( object sender, AnalyzerControlEventArgs e );
}
