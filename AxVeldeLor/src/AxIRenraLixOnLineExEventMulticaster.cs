/*
 * Relays two callbacks from the VeldeLor.__IRenraLixOnLineEx interface to the parent control,
 * wrapping each call's arguments in an event object and passing the parent as sender.
 */
namespace AxVeldeLor {
    /// <summary>
    /// With ClassInterfaceType.None, COM callers reach this class only through its implemented
    /// interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxIRenraLixOnLineExEventMulticaster : VeldeLor.__IRenraLixOnLineEx {
        private AxIRenraLixOnLineEx parent;
        public AxIRenraLixOnLineExEventMulticaster(AxIRenraLixOnLineEx parent) {
            this.parent = parent;
        }
        public virtual void PassResData(string retString, int retType) {
            __IRenraLixOnLineEx_PassResDataEvent c = new __IRenraLixOnLineEx_PassResDataEvent(retString, retType);
            // Handlers see the parent control as sender rather than this relay object.
            parent.RaiseOnPassResData(parent, c);
        }
        public virtual void GetNeedData(string dataName, int prptyType) {
            __IRenraLixOnLineEx_GetNeedDataEvent c = new __IRenraLixOnLineEx_GetNeedDataEvent(dataName, prptyType);
            parent.RaiseOnGetNeedDataEvent(parent, c);
        }
    }
}
