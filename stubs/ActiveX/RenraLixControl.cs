// Stand-in for the IRenraLixOnLineEx ActiveX control, which cannot be had here (no COM on these
// machines): a managed connection point container with one connection point for the
// __IRenraLixOnLineEx sink, able to fire PassResData and GetNeedData to the advised sinks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace ActiveXStandIn
{
    public class RenraLixControl : IConnectionPointContainer, IConnectionPoint
    {
        readonly Dictionary<int, VeldeLor.__IRenraLixOnLineEx> m_Sinks = new Dictionary<int, VeldeLor.__IRenraLixOnLineEx>();
        int m_NextCookie = 1;

        public int SinkCount { get { return m_Sinks.Count; } }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // An unknown interface id throws ArgumentException in this stub; a COM container
            // reports CONNECT_E_NOCONNECTION instead.
            if (riid != typeof(VeldeLor.__IRenraLixOnLineEx).GUID)
                throw new ArgumentException("no connection point for " + riid);
            ppCP = this;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // This stub cannot enumerate its connection points, and EnumConnections below cannot
            // enumerate sinks either, where a COM container hands back an enumerator.
            throw new NotSupportedException();
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = typeof(VeldeLor.__IRenraLixOnLineEx).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = m_NextCookie++;
            m_Sinks.Add(pdwCookie, (VeldeLor.__IRenraLixOnLineEx)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            if (!m_Sinks.Remove(dwCookie))
                throw new ArgumentException("unknown cookie " + dwCookie);
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotSupportedException();
        }

        public void FirePassResData(string retString, int retType)
        {
            foreach (VeldeLor.__IRenraLixOnLineEx sink in new List<VeldeLor.__IRenraLixOnLineEx>(m_Sinks.Values))
                sink.PassResData(retString, retType);
        }

        public void FireGetNeedData(string dataName, int prptyType)
        {
            foreach (VeldeLor.__IRenraLixOnLineEx sink in new List<VeldeLor.__IRenraLixOnLineEx>(m_Sinks.Values))
                sink.GetNeedData(dataName, prptyType);
        }
    }
}
