using System.Runtime.InteropServices;

namespace THCalcEx
{
    /// <summary>
    /// Event sink interface of the TH_CalcEx control. Its IID and dispatch id are not in the code:
    /// the values here are placeholders.
    /// </summary>
    [ComImport]
    [Guid("6f1c2a4e-0b5d-4e7a-9c3f-1d2e3f4a5b6c")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __TH_CalcEx
    {
        [DispId(1)]
        void GetPropValue([MarshalAs(UnmanagedType.BStr)] string propName, ref bool theFlag);
    }
}
