/*
 * Wraps a native AMDeviceNotification record through a pointer, and each property's getter or
 * setter calls its own accessor in NORSANEXToolKitPINVOKE on that pointer. The public constructor
 * allocates a native instance and owns it, while the internal one wraps an existing pointer with
 * ownership chosen by the caller. Dispose, called directly or from the finalizer, deletes the
 * native instance only when it is owned, then zeroes the pointer so that later calls skip the
 * release.
 */
namespace NORSANEX
{
	using System;
	using System.Runtime.InteropServices;
	
	public class AMDeviceNotification : IDisposable {
	  /// <summary>
	  /// Keeps this object reachable while the pointer is used in a native call, and becomes zero
	  /// after Dispose.
	  /// </summary>
	  private HandleRef swigCPtr;
	  /// <summary>
	  /// True only when this wrapper must delete the native instance.
	  /// </summary>
	  protected bool swigCMemOwn;
	
	  internal AMDeviceNotification(IntPtr cPtr, bool cMemoryOwn) {
	    swigCMemOwn = cMemoryOwn;
	    swigCPtr = new HandleRef(this, cPtr);
	  }
	
	  /// <summary>
	  /// A null wrapper yields a zero handle, so native calls receive a null pointer.
	  /// </summary>
	  internal static HandleRef getCPtr(AMDeviceNotification obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }
	
	  ~AMDeviceNotification() {
	    Dispose();
	  }
	
	  public virtual void Dispose() {
	    lock(this) {
	      if(swigCPtr.Handle != IntPtr.Zero) {
	        if (swigCMemOwn) {
	          // Cleared before the delete, so a repeated Dispose cannot free the instance twice.
	          swigCMemOwn = false;
	          NORSANEXToolKitPINVOKE.delete_AMDeviceNotification(swigCPtr);
	        }
	        swigCPtr = new HandleRef(null, IntPtr.Zero);
	      }
	      GC.SuppressFinalize(this);
	    }
	  }
	
	  public uint unknown0 {
	    set {
	      NORSANEXToolKitPINVOKE.AMDeviceNotification_unknown0_set(swigCPtr, value);
	    } 
	    get {
	      uint ret = NORSANEXToolKitPINVOKE.AMDeviceNotification_unknown0_get(swigCPtr);
	      return ret;
	    } 
	  }
	
	  public uint unknown1 {
	    set {
	      NORSANEXToolKitPINVOKE.AMDeviceNotification_unknown1_set(swigCPtr, value);
	    } 
	    get {
	      uint ret = NORSANEXToolKitPINVOKE.AMDeviceNotification_unknown1_get(swigCPtr);
	      return ret;
	    } 
	  }
	
	  public uint unknown2 {
	    set {
	      NORSANEXToolKitPINVOKE.AMDeviceNotification_unknown2_set(swigCPtr, value);
	    } 
	    get {
	      uint ret = NORSANEXToolKitPINVOKE.AMDeviceNotification_unknown2_get(swigCPtr);
	      return ret;
	    } 
	  }
	
	  public SWIGTYPE_p_void callback {
	    set {
	      NORSANEXToolKitPINVOKE.AMDeviceNotification_callback_set(swigCPtr, SWIGTYPE_p_void.getCPtr(value));
	    } 
	    get {
	      IntPtr cPtr = NORSANEXToolKitPINVOKE.AMDeviceNotification_callback_get(swigCPtr);
	      // A zero native pointer comes back as null rather than as an empty wrapper.
	      SWIGTYPE_p_void ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
	      return ret;
	    } 
	  }
	
	  public uint cookie {
	    set {
	      NORSANEXToolKitPINVOKE.AMDeviceNotification_cookie_set(swigCPtr, value);
	    } 
	    get {
	      uint ret = NORSANEXToolKitPINVOKE.AMDeviceNotification_cookie_get(swigCPtr);
	      return ret;
	    } 
	  }
	
	  public AMDeviceNotification() : this(NORSANEXToolKitPINVOKE.new_AMDeviceNotification(), true) {
	  }
	
	}

}
