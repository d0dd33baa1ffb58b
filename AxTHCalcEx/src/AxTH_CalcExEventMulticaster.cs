/*
 * Forwards each GetPropValue callback to the parent control as an event, then returns the
 * handler's flag to the caller.
 */
namespace AxTHCalcEx
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxTH_CalcExEventMulticaster : THCalcEx.__TH_CalcEx
    {
        private AxTH_CalcEx parent;

        public AxTH_CalcExEventMulticaster(AxTH_CalcEx parent)
        {
            this.parent = parent;
        }


        public virtual void GetPropValue(string propName, ref bool theFlag)
        {
            __TH_CalcEx_GetPropValueEvent e = new __TH_CalcEx_GetPropValueEvent(propName, theFlag);
            parent.RaiseOnGetPropValue(parent, e);
            // Copying back lets a handler that set e.theFlag change the ref value the caller
            // receives.
            theFlag = e.theFlag;
        }

    }
}
