/*
 * Hosts an ActiveX control in Windows Forms and turns its GetPropValue COM event into a .NET
 * event. AttachInterfaces stores the control object from GetOcx, CreateSink connects a multicaster
 * to that object's __TH_CalcEx connection point, and DetachSink disconnects it.
 * RaiseOnGetPropValue hands each event to the subscribers.
 */
using System.Windows.Forms;

namespace AxTHCalcEx
{
    /// <summary>
    /// Windows Forms wrapper of the TH_CalcEx ActiveX control. The control's CLSID is not in the
    /// code: the one given to AxHost is a placeholder.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxTH_CalcEx : AxHost
    {
        private object ocx;
        private AxTH_CalcExEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the connection made in CreateSink; DetachSink needs it to unhook the sink.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public AxTH_CalcEx() : base("3a8e5f60-7b21-4c9d-8e4f-5a6b7c8d9e01")
        {
        }

        public event __TH_CalcEx_GetPropValueEventHandler GetPropValue;

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxTH_CalcExEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(THCalcEx.__TH_CalcEx));
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // When CreateSink failed and cookie is still null, this throws and the catch below
                // swallows it.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            this.ocx = this.GetOcx();
        }

        internal void RaiseOnGetPropValue(object sender, __TH_CalcEx_GetPropValueEvent e)
        {
            // With no subscriber the event is dropped.
            if (this.GetPropValue != null)
            {
                this.GetPropValue(sender, e);
            }
        }
    }

    public delegate void __TH_CalcEx_GetPropValueEventHandler(object sender, __TH_CalcEx_GetPropValueEvent e);

    /// <summary>
    /// Carries the event's arguments as plain public fields.
    /// </summary>
    public class __TH_CalcEx_GetPropValueEvent
    {
        public string propName;
        public bool theFlag;

        public __TH_CalcEx_GetPropValueEvent(string propName, bool theFlag)
        {
            this.propName = propName;
            this.theFlag = theFlag;
        }
    }
}
