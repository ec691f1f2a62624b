using System.Runtime.InteropServices;
using System;

/// <summary>
///Connection point event sink for the device and exerciser events.
///</summary>
internal sealed class DeviceEventSink : IPcieExerciser,IDisposable
{
	private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;
	/// <summary>
	/// One entry per advised handler. It is null before the first add_ and after the last handler
	/// is removed.
	/// </summary>
	private System.Collections.ArrayList m_aEventSinkHelpers;
	/// <summary>
	/// Null whenever no handler is advised. It is released with Marshal.ReleaseComObject once the
	/// last handler is removed.
	/// </summary>
	private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;

	/// <summary>
	/// Precondition: m_ConnectionPoint is null, which every caller checks under the lock. Calling
	/// it otherwise would replace the list and lose the cookies already advised.
	/// </summary>
	private void CreateConnectionPoint()
	{
		System.Runtime.InteropServices.UCOMIConnectionPoint tempConnectionPoint=null ;
		System.Guid tmpInterfaceID;
		// Guid(byte[]) needs exactly 16 bytes and reads the first three fields little-endian, so
		// these bytes are not in the order of the GUID's usual text form.
		tmpInterfaceID = new System.Guid(new byte[]
		                                 	{
		                                 		169, 142, 92, 147, 65, 41, 233, 68, 129, 204, 50, 121, 249, 72, 247, 62
		                                 	});
		// A failing HRESULT from FindConnectionPoint surfaces as an exception before
		// m_ConnectionPoint is assigned, so it stays null and the next add_ tries again.
		m_ConnectionPointContainer.FindConnectionPoint(ref tmpInterfaceID, out tempConnectionPoint);
		m_ConnectionPoint = tempConnectionPoint;
		// The list holds SinkEntry objects, each with its cookie and delegate. Every new
		// connection point starts with an empty list.
		m_aEventSinkHelpers = new System.Collections.ArrayList() ;
	}
	
	
	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'TriggerOutStatusChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'TriggerOutStatusChanged'
	/// event occurs.</param>
	/// <seealso cref="TriggerOutStatusChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_TriggerOutStatusChanged(TriggerOutStatusChangedHandler newDelegate)
	{
		// Locks the instance itself. All add_ and remove_ methods share this lock, so the list and
		// the connection point change one call at a time across every event kind, and outside code
		// locking this object also blocks here.
		lock (this) 
		{
			// The connection point is created on the first add_ and again after the last remove_
			// has released it.
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			// Every handler gets its own SinkEntry and its own Advise call, so the component holds
			// one cookie per handler rather than one per event kind.
			m_ConnectionPoint.Advise(helper ,out cookie);
			// The cookie and delegate are stored and the entry listed only after Advise returns.
			// If Advise throws, nothing is recorded, and a connection point created just above
			// stays in place with an empty list.
			helper.m_dwCookie = cookie;
			helper.m_TriggerOutStatusChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'TriggerOutStatusChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'TriggerOutStatusChanged' event occurs.</param>
	/// <seealso cref="TriggerOutStatusChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_TriggerOutStatusChanged(TriggerOutStatusChangedHandler removeDelegate)
	{
		// Does nothing when no handler is added, since m_aEventSinkHelpers is then null.
		lock (this) 
		{
			// count is taken once and never refreshed after RemoveAt. This holds only because the
			// loop breaks right after a removal, so the stale count is never used to index the
			// shorter list.
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				// Each entry carries a delegate for one event kind only and nulls for the rest, so
				// the null test skips entries made by the other add_ methods. Delegate Equals
				// compares target and method, so a separately built delegate for the same method
				// and target also matches.
				if ((null!=helper.m_TriggerOutStatusChangedDelegate)&&(helper.m_TriggerOutStatusChangedDelegate.Equals(removeDelegate)))
				{
					// The entry leaves the list before Unadvise runs. If Unadvise throws, the
					// cookie is no longer listed, and a second remove_ with the same delegate
					// finds nothing.
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						// count is the size before the removal, so count <= 1 means the list is
						// now empty. Example: with two handlers the first removal sees count 2 and
						// leaves the connection point open. The second sees count 1 and releases
						// it.
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						// With both fields null, the next add_ call rebuilds them through
						// CreateConnectionPoint. A remove_ call made in this state finds nothing
						// and returns.
						m_aEventSinkHelpers=null ;
					}
					 
					// Only the first matching entry is removed. A delegate added twice was advised
					// twice under two cookies, so it must be removed twice before it stops being
					// called.
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'LaneSkewChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'LaneSkewChanged'
	/// event occurs.</param>
	/// <seealso cref="LaneSkewChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_LaneSkewChanged(LaneSkewChangedHandler newDelegate)
	{
		// Same steps as add_TriggerOutStatusChanged: one SinkEntry and one cookie per handler.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_LaneSkewChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'LaneSkewChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'LaneSkewChanged' event occurs.</param>
	/// <seealso cref="LaneSkewChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_LaneSkewChanged(LaneSkewChangedHandler removeDelegate)
	{
		// Same rules as remove_TriggerOutStatusChanged: first match only, and release when the
		// list empties.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_LaneSkewChangedDelegate)&&(helper.m_LaneSkewChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'HWChannelChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'HWChannelChanged'
	/// event occurs.</param>
	/// <seealso cref="HWChannelChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_HWChannelChanged(HWChannelChangedHandler newDelegate)
	{
		// One SinkEntry and cookie per handler, created under the shared lock.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_HWChannelChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'HWChannelChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'HWChannelChanged' event occurs.</param>
	/// <seealso cref="HWChannelChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_HWChannelChanged(HWChannelChangedHandler removeDelegate)
	{
		// First match only. The connection point is released when this was the last entry of any
		// kind.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_HWChannelChangedDelegate)&&(helper.m_HWChannelChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'DllPhyChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'DllPhyChanged'
	/// event occurs.</param>
	/// <seealso cref="DllPhyChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_DllPhyChanged(DllPhyChangedHandler newDelegate)
	{
		// Shares the connection point and list with every other event kind in this class.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_DllPhyChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'DllPhyChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'DllPhyChanged' event occurs.</param>
	/// <seealso cref="DllPhyChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_DllPhyChanged(DllPhyChangedHandler removeDelegate)
	{
		// count is read before removal, and the loop breaks at once, as in the other remove_
		// methods.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_DllPhyChangedDelegate)&&(helper.m_DllPhyChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'ExerciserChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'ExerciserChanged'
	/// event occurs.</param>
	/// <seealso cref="ExerciserChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_ExerciserChanged(ExerciserChangedHandler newDelegate)
	{
		// Each call advises a new cookie, even for a delegate already added.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_ExerciserChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'ExerciserChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'ExerciserChanged' event occurs.</param>
	/// <seealso cref="ExerciserChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_ExerciserChanged(ExerciserChangedHandler removeDelegate)
	{
		// Finds nothing when no handler is added, since the list is null then.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_ExerciserChangedDelegate)&&(helper.m_ExerciserChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'VCChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'VCChanged'
	/// event occurs.</param>
	/// <seealso cref="VCChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_VCChanged(VCChangedHandler newDelegate)
	{
		// Only m_VCChangedDelegate is set; the entry's other delegates stay null.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_VCChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'VCChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'VCChanged' event occurs.</param>
	/// <seealso cref="VCChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_VCChanged(VCChangedHandler removeDelegate)
	{
		// The null test skips entries made for other event kinds.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_VCChangedDelegate)&&(helper.m_VCChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'ExerciserStatusChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'ExerciserStatusChanged'
	/// event occurs.</param>
	/// <seealso cref="ExerciserStatusChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_ExerciserStatusChanged(ExerciserStatusChangedHandler newDelegate)
	{
		// The connection point is created here if no handler of any kind is currently added.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_ExerciserStatusChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'ExerciserStatusChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'ExerciserStatusChanged' event occurs.</param>
	/// <seealso cref="ExerciserStatusChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_ExerciserStatusChanged(ExerciserStatusChangedHandler removeDelegate)
	{
		// Unadvise runs after the entry leaves the list.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_ExerciserStatusChangedDelegate)&&(helper.m_ExerciserStatusChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'DecoderChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'DecoderChanged'
	/// event occurs.</param>
	/// <seealso cref="DecoderChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_DecoderChanged(DecoderChangedHandler newDelegate)
	{
		// Advise comes before the entry is listed, so a failed Advise records nothing.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_DecoderChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'DecoderChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'DecoderChanged' event occurs.</param>
	/// <seealso cref="DecoderChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_DecoderChanged(DecoderChangedHandler removeDelegate)
	{
		// Releases the connection point only when count was 1 before removal.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_DecoderChangedDelegate)&&(helper.m_DecoderChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'ConfigSpacePropChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'ConfigSpacePropChanged'
	/// event occurs.</param>
	/// <seealso cref="ConfigSpacePropChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_ConfigSpacePropChanged(ConfigSpacePropChangedHandler newDelegate)
	{
		// One SinkEntry and cookie per handler, as in the other add_ methods.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_ConfigSpacePropChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'ConfigSpacePropChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'ConfigSpacePropChanged' event occurs.</param>
	/// <seealso cref="ConfigSpacePropChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_ConfigSpacePropChanged(ConfigSpacePropChangedHandler removeDelegate)
	{
		// Removes one matching entry and stops.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_ConfigSpacePropChangedDelegate)&&(helper.m_ConfigSpacePropChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region 'Advisor' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'ConfigSpaceChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'ConfigSpaceChanged'
	/// event occurs.</param>
	/// <seealso cref="ExerciserErrorHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_ConfigSpaceChanged(ExerciserErrorHandler newDelegate)
	{
		// The handler is stored in m_ConfigSpaceChangedDelegate, which the matching remove_ method
		// tests.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SinkEntry helper = new SinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_ConfigSpaceChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'ConfigSpaceChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'ConfigSpaceChanged' event occurs.</param>
	/// <seealso cref="ExerciserErrorHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_ConfigSpaceChanged(ExerciserErrorHandler removeDelegate)
	{
		// Matches on m_ConfigSpaceChangedDelegate only, and follows the same release rule as the
		// other remove_ methods.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SinkEntry helper = (SinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_ConfigSpaceChangedDelegate)&&(helper.m_ConfigSpaceChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	
    //-----------------------------------------------------------------------
	/// <summary>
	/// Constructor for 'DeviceEventSink' helper class.
	/// </summary>
	/// <param name="pPassedContainer">The UCOMIConnectionPointContainer for the connectable object in use.
	/// </param>
    //-----------------------------------------------------------------------
	public DeviceEventSink(object pPassedContainer)
	{
		// For a COM object this cast is a QueryInterface call and throws InvalidCastException if
		// the interface is missing. No connection point is looked up until the first add_.
		this.m_ConnectionPointContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)pPassedContainer ;
	}
	
	
	#region IDisposable Members

    //-----------------------------------------------------------------------
	/// <summary>
	/// Clean up this object. It needs to be released
	/// </summary>
    //-----------------------------------------------------------------------
	public void Dispose()
	{
		// Unadvises every handler still advised and releases the connection point.
		lock (this)
		{
			if (null != m_ConnectionPoint)
			{
				foreach (SinkEntry helper in m_aEventSinkHelpers)
				{
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
				m_ConnectionPoint=null ;
				m_aEventSinkHelpers=null ;
			}
		}
		System.GC.SuppressFinalize(this) ;
		return ;
	}

	#endregion
}

/// <summary>
///Connection point event sink for the analyzer and trigger sequence events.
///</summary>
internal sealed class TrigSeqEventSink : IAnalyzer,IDisposable
{
	private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;
	private System.Collections.ArrayList m_aEventSinkHelpers;
	private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;

	/// <summary>
	/// Same steps and precondition as DeviceEventSink.CreateConnectionPoint, for a different
	/// interface ID.
	/// </summary>
	private void CreateConnectionPoint()
	{
		System.Runtime.InteropServices.UCOMIConnectionPoint tempConnectionPoint=null ;
		System.Guid tmpInterfaceID;
		// 16 bytes for Guid(byte[]); the first three fields are read little-endian.
		tmpInterfaceID = new System.Guid(new byte[]
		                                 	{
		                                 		59, 138, 190, 134, 79, 36, 41, 72, 190, 153, 234, 20, 108, 2, 52, 138
		                                 	});
		m_ConnectionPointContainer.FindConnectionPoint(ref tmpInterfaceID, out tempConnectionPoint);
		m_ConnectionPoint = tempConnectionPoint;
		m_aEventSinkHelpers = new System.Collections.ArrayList() ;
	}
	
	
	#region '_exerciser_Decoder' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'TrigSeqChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'TrigSeqChanged'
	/// event occurs.</param>
	/// <seealso cref="TrigSeqValueHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_TrigSeqChanged(TrigSeqValueHandler newDelegate)
	{
		// Shares one lock, connection point and list with the other add_ and remove_ methods of
		// this class.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			// The remove_ methods cast every list item to SequenceSinkEntry, so only this type may
			// be added to the list.
			SequenceSinkEntry helper = new SequenceSinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_TrigSeqChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'TrigSeqChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'TrigSeqChanged' event occurs.</param>
	/// <seealso cref="TrigSeqValueHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_TrigSeqChanged(TrigSeqValueHandler removeDelegate)
	{
		// Does nothing when no handler is added. Removes only the first match and releases
		// the connection point when the list empties.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				// A list item of any other type would make this cast throw InvalidCastException.
				SequenceSinkEntry helper = (SequenceSinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_TrigSeqChangedDelegate)&&(helper.m_TrigSeqChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region '_exerciser_Decoder' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'TrigSeqStateChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'TrigSeqStateChanged'
	/// event occurs.</param>
	/// <seealso cref="TrigSeqStateHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_TrigSeqStateChanged(TrigSeqStateHandler newDelegate)
	{
		// Each call advises a new cookie, even for a delegate already added.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SequenceSinkEntry helper = new SequenceSinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_TrigSeqStateChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'TrigSeqStateChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'TrigSeqStateChanged' event occurs.</param>
	/// <seealso cref="TrigSeqStateHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_TrigSeqStateChanged(TrigSeqStateHandler removeDelegate)
	{
		// count is read before RemoveAt; the break right after removal keeps it from indexing past
		// the end.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SequenceSinkEntry helper = (SequenceSinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_TrigSeqStateChangedDelegate)&&(helper.m_TrigSeqStateChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region '_exerciser_Decoder' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'StatusChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'StatusChanged'
	/// event occurs.</param>
	/// <seealso cref="StatusChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_StatusChanged(StatusChangedHandler newDelegate)
	{
		// The connection point is created here if no handler of any kind is currently added.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SequenceSinkEntry helper = new SequenceSinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_StatusChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'StatusChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'StatusChanged' event occurs.</param>
	/// <seealso cref="StatusChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_StatusChanged(StatusChangedHandler removeDelegate)
	{
		// The null test skips entries made for other event kinds.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SequenceSinkEntry helper = (SequenceSinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_StatusChangedDelegate)&&(helper.m_StatusChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	#region '_exerciser_Decoder' support code
    //-----------------------------------------------------------------------
	/// <summary>
	/// Adds a new event handler for the 'AnalyzerPropChanged' event.
	/// </summary>
	/// <param name="newDelegate">The application object event sink to call when the 'AnalyzerPropChanged'
	/// event occurs.</param>
	/// <seealso cref="AnalyzerPropChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void add_AnalyzerPropChanged(AnalyzerPropChangedHandler newDelegate)
	{
		// Advise comes before the entry is listed, so a failed Advise records nothing.
		lock (this) 
		{
			if (null == m_ConnectionPoint)
			{
				CreateConnectionPoint();
			}
			
			SequenceSinkEntry helper = new SequenceSinkEntry();
			int cookie = 0 ;
			m_ConnectionPoint.Advise(helper ,out cookie);
			helper.m_dwCookie = cookie;
			helper.m_AnalyzerPropChangedDelegate = newDelegate ;
			m_aEventSinkHelpers.Add(helper) ;
		}
	}	



    //-----------------------------------------------------------------------
	/// <summary>
	/// Removes an existing event handler for the 'AnalyzerPropChanged' event.
	/// </summary>
	/// <param name="removeDelegate">The application object event sink that no longer needs to be
	/// called when the 'AnalyzerPropChanged' event occurs.</param>
	/// <seealso cref="AnalyzerPropChangedHandler"></seealso>
	/// <preliminary/>
    //-----------------------------------------------------------------------
	public void remove_AnalyzerPropChanged(AnalyzerPropChangedHandler removeDelegate)
	{
		// Releases the connection point only when count was 1 before removal.
		lock (this) 
		{
			int count = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count ;
			for ( int i = 0 ;i< count ;i++)
			{
				SequenceSinkEntry helper = (SequenceSinkEntry)m_aEventSinkHelpers[i] ;
				if ((null!=helper.m_AnalyzerPropChangedDelegate)&&(helper.m_AnalyzerPropChangedDelegate.Equals(removeDelegate)))
				{
					m_aEventSinkHelpers.RemoveAt(i) ;
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;

					// If the count was more than one, there's other clients.
					// Otherwise we need to clean up connection point.
					if (count <= 1)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
						m_ConnectionPoint=null ;
						m_aEventSinkHelpers=null ;
					}
					 
					break ;
				}
			}
		 }
	}

	#endregion

	
    //-----------------------------------------------------------------------
	/// <summary>
	/// Constructor for 'TrigSeqEventSink' helper class.
	/// </summary>
	/// <param name="pPassedContainer">The UCOMIConnectionPointContainer for the connectable object in use.
	/// </param>
    //-----------------------------------------------------------------------
	public TrigSeqEventSink(object pPassedContainer)
	{
		// For a COM object this cast is a QueryInterface call and throws InvalidCastException if
		// it fails.
		this.m_ConnectionPointContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)pPassedContainer ;
	}
	
	
	#region IDisposable Members

    //-----------------------------------------------------------------------
	/// <summary>
	/// Clean up this object. It needs to be released
	/// </summary>
    //-----------------------------------------------------------------------
	public void Dispose()
	{
		// Unadvises every handler still advised and releases the connection point.
		lock (this)
		{
			if (null != m_ConnectionPoint)
			{
				foreach (SequenceSinkEntry helper in m_aEventSinkHelpers)
				{
					m_ConnectionPoint.Unadvise(helper.m_dwCookie) ;
				}
				System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint) ;
				m_ConnectionPoint=null ;
				m_aEventSinkHelpers=null ;
			}
		}
		System.GC.SuppressFinalize(this) ;
		return ;
	}

	#endregion
}
