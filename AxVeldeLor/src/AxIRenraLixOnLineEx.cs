/*
 * Hosts an ActiveX control in Windows Forms and turns two COM events of the __IRenraLixOnLineEx
 * interface into the .NET events PassResData and GetNeedDataEvent. AttachInterfaces keeps the
 * control object from GetOcx, CreateSink connects a multicaster to its connection point through a
 * cookie, and DetachSink disconnects that cookie. Each of the two internal Raise methods forwards
 * its own event to that event's subscribers.
 */
using System.Windows.Forms;

namespace AxVeldeLor
{
    /// <summary>
    /// Windows Forms wrapper of the IRenraLixOnLineEx ActiveX control. The control's CLSID is not
    /// in the code: the one given to AxHost is a placeholder.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxIRenraLixOnLineEx : AxHost
    {
        private object ocx;
        private AxIRenraLixOnLineExEventMulticaster eventMulticaster;
        /// <summary>
        /// Set in CreateSink and used by DetachSink; stays null if connecting failed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public AxIRenraLixOnLineEx() : base("9d4b6c21-3e58-4f7a-b0c1-2d3e4f5a6b7c")
        {
        }

        public event __IRenraLixOnLineEx_PassResDataEventHandler PassResData;
        public event __IRenraLixOnLineEx_GetNeedDataEventHandler GetNeedDataEvent;

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxIRenraLixOnLineExEventMulticaster(this);
                // Uses ocx, which AttachInterfaces fills, so the control object must exist before
                // the sink is made; any failure leaves the events unconnected and is swallowed.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(VeldeLor.__IRenraLixOnLineEx));
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // A null cookie throws here and the catch ignores it.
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

        internal void RaiseOnPassResData(object sender, __IRenraLixOnLineEx_PassResDataEvent e)
        {
            if (this.PassResData != null)
            {
                this.PassResData(sender, e);
            }
        }

        internal void RaiseOnGetNeedDataEvent(object sender, __IRenraLixOnLineEx_GetNeedDataEvent e)
        {
            // Nothing happens when no handler is attached.
            if (this.GetNeedDataEvent != null)
            {
                this.GetNeedDataEvent(sender, e);
            }
        }
    }

    public delegate void __IRenraLixOnLineEx_PassResDataEventHandler(object sender, __IRenraLixOnLineEx_PassResDataEvent e);
    public delegate void __IRenraLixOnLineEx_GetNeedDataEventHandler(object sender, __IRenraLixOnLineEx_GetNeedDataEvent e);

    public class __IRenraLixOnLineEx_PassResDataEvent
    {
        public string retString;
        public int retType;

        public __IRenraLixOnLineEx_PassResDataEvent(string retString, int retType)
        {
            this.retString = retString;
            this.retType = retType;
        }
    }

    /// <summary>
    /// Arguments of GetNeedDataEvent, passed as public fields.
    /// </summary>
    public class __IRenraLixOnLineEx_GetNeedDataEvent
    {
        public string dataName;
        public int prptyType;

        public __IRenraLixOnLineEx_GetNeedDataEvent(string dataName, int prptyType)
        {
            this.dataName = dataName;
            this.prptyType = prptyType;
        }
    }
}
