/*
 * Lets .NET handlers subscribe to two events of a COM object through its connection point. The
 * constructor only stores the container; the first add runs Init, which looks up the connection
 * point and creates the helper list. Each add advises a separate sink helper and keeps its cookie.
 * Each remove finds the first helper holding an equal delegate, unadvises it by that cookie, and
 * releases the connection point once the last helper is gone. Every add and remove locks on the
 * instance, so the shared list and connection point change one caller at a time.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Collections;

namespace VeldeLor
{

	internal sealed partial class __IRenraLixOnLineEx_EventProvider : __IRenraLixOnLineEx_Event, IDisposable
	{

		/// <summary>
		/// Set once in the constructor; Init needs it to find the connection point.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per subscription, each with one delegate and its advise cookie; it
		/// is null before the first add and after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		private void Init()
		{
			IConnectionPoint pConnectionPoint = null;
			// Interface ID of the event interface whose connection point is requested.
			Guid tmpguid = new Guid(new byte[] {
				0x8d,
				0x9c,
				0x3f,
				0xdc,
				0x3e,
				0x2c,
				0x80,
				0x44,
				0x84,
				0xf2,
				0xc7,
				0x68,
				0x16,
				0xdf,
				0x87,
				0x52
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpguid, out pConnectionPoint);
			m_ConnectionPoint = pConnectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}



		/// <summary>
		/// A null connection point also occurs after the last remove released it, so Init can run
		/// again here.
		/// </summary>
		public void add_PassResData(__IRenraLixOnLineEx_PassResDataEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				__IRenraLixOnLineEx_SinkHelper helper = new __IRenraLixOnLineEx_SinkHelper();
				int cookie = 0;
				// Advise returns the cookie that Unadvise needs later, so it is stored on the
				// helper.
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_PassResDataDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}


		public void remove_PassResData(__IRenraLixOnLineEx_PassResDataEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					// Count is read before RemoveAt, so a value of 1 means the list has just
					// become empty.
					int lastIndex = m_aEventSinkHelpers.Count;
					for (int i = 0; i < lastIndex; i++)
					{
						__IRenraLixOnLineEx_SinkHelper helper = (__IRenraLixOnLineEx_SinkHelper)m_aEventSinkHelpers[i];
						// Only the first matching helper is removed, so a handler added twice
						// needs two removes.
						if ((helper.m_PassResDataDelegate != null) && helper.m_PassResDataDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);

							// Unadvise what was advised
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// If helpers is empty --> release the connectionpoint
							if (lastIndex == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;

						}
					}
				}
			}
		}

		public void add_GetNeedData(__IRenraLixOnLineEx_GetNeedDataEventHandler handler)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				__IRenraLixOnLineEx_SinkHelper helper = new __IRenraLixOnLineEx_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_GetNeedDataDelegate = handler;
				m_aEventSinkHelpers.Add(helper);
			}
		}


		public void remove_GetNeedData(__IRenraLixOnLineEx_GetNeedDataEventHandler handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int lastIndex = m_aEventSinkHelpers.Count;
					for (int i = 0; i < lastIndex; i++)
					{
						__IRenraLixOnLineEx_SinkHelper helper = (__IRenraLixOnLineEx_SinkHelper)m_aEventSinkHelpers[i];
						if ((helper.m_GetNeedDataDelegate != null) && helper.m_GetNeedDataDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);

							// Unadvise what was advised
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// If helpers is empty --> release the connectionpoint
							if (lastIndex == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;

						}
					}
				}
			}
		}


		public __IRenraLixOnLineEx_EventProvider(object connectionPointContainer)
		{
			// Throws InvalidCastException if the control is not a connection point container.
			m_ConnectionPointContainer = (IConnectionPointContainer)connectionPointContainer;
		}


		public void Dispose()
		{
			// Suppressing finalization after this explicit cleanup keeps the finalizer from
			// running it a second time.
			Finalize();
			GC.SuppressFinalize(this);

		}
	}
}
