/*
 * Wraps a native file-system operation object as a subclass of Operation, adding only an error
 * domain and two error codes. Construction and disposal follow the same pattern as the other
 * wrappers: the native object is deleted once, and only when this wrapper owns it.
 */
namespace NORSANEX {

using System;
using System.Runtime.InteropServices;

public class FSOperation : Operation {
  private HandleRef swigCPtr;

  internal FSOperation(IntPtr cPtr, bool cMemoryOwn) : base(NORSANEXToolKitPINVOKE.FSOperation_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FSOperation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FSOperation() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NORSANEXToolKitPINVOKE.delete_FSOperation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Fetched from native code on every access.
  /// </summary>
  public static string ErrorDomain {
    get {
      string ret = NORSANEXToolKitPINVOKE.FSOperation_ErrorDomain_get();
      return ret;
    } 
  }

  /// <summary>
  /// Both codes are read from native code once, during type initialization.
  /// </summary>
  public readonly static int ErrorCodeUnknown = NORSANEXToolKitPINVOKE.FSOperation_ErrorCodeUnknown_get();
  public readonly static int ErrorCodeNoFSManager = NORSANEXToolKitPINVOKE.FSOperation_ErrorCodeNoFSManager_get();
}

}
