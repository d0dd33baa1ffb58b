using System;
using System.Runtime.InteropServices;

namespace VeldeLor
{
	/// <summary>
	/// Event sink interface of the IRenraLixOnLineEx control; its IID is the one Init looks up.
	/// The dispatch ids are not in the code: 1 and 2 are placeholders.
	/// </summary>
	[ComImport]
	[Guid("dc3f9c8d-2c3e-4480-84f2-c76816df8752")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface __IRenraLixOnLineEx
	{
		[DispId(1)]
		void PassResData([MarshalAs(UnmanagedType.BStr)] string retString, int retType);
		[DispId(2)]
		void GetNeedData([MarshalAs(UnmanagedType.BStr)] string dataName, int prptyType);
	}

	public delegate void __IRenraLixOnLineEx_PassResDataEventHandler(string retString, int retType);
	public delegate void __IRenraLixOnLineEx_GetNeedDataEventHandler(string dataName, int prptyType);

	/// <summary>
	/// The event side of the control: the provider implements these add_/remove_ methods.
	/// </summary>
	[ComEventInterface(typeof(__IRenraLixOnLineEx), typeof(__IRenraLixOnLineEx_EventProvider))]
	public interface __IRenraLixOnLineEx_Event
	{
		void add_PassResData(__IRenraLixOnLineEx_PassResDataEventHandler handler);
		void remove_PassResData(__IRenraLixOnLineEx_PassResDataEventHandler handler);
		void add_GetNeedData(__IRenraLixOnLineEx_GetNeedDataEventHandler handler);
		void remove_GetNeedData(__IRenraLixOnLineEx_GetNeedDataEventHandler handler);
	}

	/// <summary>
	/// One advised sink per added handler; calls the handler it holds when the control fires.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __IRenraLixOnLineEx_SinkHelper : __IRenraLixOnLineEx
	{
		public int m_dwCookie;
		public __IRenraLixOnLineEx_PassResDataEventHandler m_PassResDataDelegate;
		public __IRenraLixOnLineEx_GetNeedDataEventHandler m_GetNeedDataDelegate;

		internal __IRenraLixOnLineEx_SinkHelper()
		{
			m_dwCookie = 0;
			m_PassResDataDelegate = null;
			m_GetNeedDataDelegate = null;
		}

		public void PassResData(string retString, int retType)
		{
			if (m_PassResDataDelegate != null)
				m_PassResDataDelegate(retString, retType);
		}

		public void GetNeedData(string dataName, int prptyType)
		{
			if (m_GetNeedDataDelegate != null)
				m_GetNeedDataDelegate(dataName, prptyType);
		}
	}

	internal sealed partial class __IRenraLixOnLineEx_EventProvider
	{
		/// <summary>
		/// Called by Dispose: unadvises every helper and releases the connection point.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					return;
				try
				{
					foreach (__IRenraLixOnLineEx_SinkHelper helper in m_aEventSinkHelpers)
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
				catch (Exception)
				{
				}
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
