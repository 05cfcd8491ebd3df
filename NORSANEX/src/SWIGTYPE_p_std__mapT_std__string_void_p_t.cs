/*
 * Holds an opaque native pointer to a string-to-pointer map, with no ownership or release logic.
 * getCPtr hands that pointer to native calls and maps null to a zero handle.
 */
namespace NORSANEX
{
	using System;
	using System.Runtime.InteropServices;
	
	public class SWIGTYPE_p_std__mapT_std__string_void_p_t {
	  private HandleRef swigCPtr;
	
	  internal SWIGTYPE_p_std__mapT_std__string_void_p_t(IntPtr cPtr, bool futureUse) {
	    swigCPtr = new HandleRef(this, cPtr);
	  }
	
	  protected SWIGTYPE_p_std__mapT_std__string_void_p_t() {
	    swigCPtr = new HandleRef(null, IntPtr.Zero);
	  }
	
	  internal static HandleRef getCPtr(SWIGTYPE_p_std__mapT_std__string_void_p_t obj) {
	    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	  }
	}

}
