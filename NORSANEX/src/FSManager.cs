/*
 * Wraps a native file-system manager in a managed class whose methods each pass the held native
 * pointer and their arguments to a matching NORSANEXToolKitPINVOKE entry point. Calls that change
 * the file system (open, remove, rename, createDirectory) return an owned Operation_AutoPointer
 * rather than a direct result, and each has an overload that takes an Operation.RunType. Query
 * methods return plain values and have overloads that take an Error to receive failure details.
 * After most native calls, an exception recorded on the native side is rethrown as a managed one.
 * Once Dispose has run, the handle is zero and later calls hand native code a null pointer.
 */
namespace NORSANEX {

using System;
using System.Runtime.InteropServices;

public class FSManager : BasicObject {
  /// <summary>
  /// Pointer to the native object as this derived type, kept apart from the upcast pointer the base
  /// class holds. Wrapping it in a HandleRef keeps this wrapper reachable while a native call that
  /// received it is still running.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by FSManager_SWIGUpcast, so base and derived
  /// each track the object through their own type. cMemoryOwn decides whether Dispose deletes the
  /// native object or only forgets it.
  /// </summary>
  internal FSManager(IntPtr cPtr, bool cMemoryOwn) : base(NORSANEXToolKitPINVOKE.FSManager_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FSManager obj) {
    // A null wrapper maps to a zero handle, so native functions taking an FSManager receive a null
    // pointer instead of this method throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose if the caller never did, so an owned native object is still deleted when the
  /// wrapper is collected.
  /// </summary>
  ~FSManager() {
    Dispose();
  }

  public override void Dispose() {
    // The lock keeps an explicit Dispose and the finalizer, or two threads, from both reaching the
    // delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The ownership flag is cleared before the delete, so a second Dispose, for example from
          // the finalizer, skips it. A wrapper built with cMemoryOwn false never deletes the
          // object it points to.
          swigCMemOwn = false;
          NORSANEXToolKitPINVOKE.delete_FSManager(swigCPtr);
        }
        // The handle is zeroed whether or not this wrapper owned the object, so every later call
        // passes a null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The finalizer is suppressed even when the handle was already zero, so repeated Dispose
      // calls do no further work here before the base class releases its own handle.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Static, so it needs no instance; the string is fetched from native code on every access.
  /// </summary>
  public static string ErrorDomain {
    get {
      string ret = NORSANEXToolKitPINVOKE.FSManager_ErrorDomain_get();
      return ret;
    } 
  }

  /// <summary>
  /// Unlike most methods below, this method and the byte counts do not check for a pending native
  /// exception after the call.
  /// </summary>
  public string rootPath() {
    string ret = NORSANEXToolKitPINVOKE.FSManager_rootPath(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The Error wrapper's native pointer is passed so the native call can fill it in; a null error
  /// becomes a zero pointer through Error.getCPtr.
  /// </summary>
  public virtual ulong totalBytes(Error error) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_totalBytes__SWIG_0(swigCPtr, Error.getCPtr(error));
    return ret;
  }

  /// <summary>
  /// Calls a separate native entry point that takes no Error, so no failure detail comes back to
  /// the caller.
  /// </summary>
  public virtual ulong totalBytes() {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_totalBytes__SWIG_1(swigCPtr);
    return ret;
  }

  public virtual ulong freeBytes(Error error) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_freeBytes__SWIG_0(swigCPtr, Error.getCPtr(error));
    return ret;
  }

  public virtual ulong freeBytes() {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_freeBytes__SWIG_1(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The returned Operation_AutoPointer is built with ownership true, so this new wrapper is
  /// responsible for the native object the call returned. The RunType enum crosses the boundary as
  /// its int value.
  /// </summary>
  public virtual Operation_AutoPointer open(String_Vector filePaths, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_open__SWIG_0(swigCPtr, String_Vector.getCPtr(filePaths), (int)runType), true);
    // Native code records an exception instead of unwinding through the boundary; this rethrows it
    // as a managed exception if one was set during the call. ret has already been constructed at
    // that point.
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same operation through a separate native entry point that takes no run type.
  /// </summary>
  public virtual Operation_AutoPointer open(String_Vector filePaths) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_open__SWIG_1(swigCPtr, String_Vector.getCPtr(filePaths)), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// remove, rename and createDirectory each come in single-path and batch forms, each with and
  /// without a run type. Every overload maps to its own numbered native entry point, so adding one
  /// means adding its matching native function.
  /// </summary>
  public virtual Operation_AutoPointer remove(string path, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_remove__SWIG_0(swigCPtr, path, (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer remove(string path) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_remove__SWIG_1(swigCPtr, path), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Batch form: String_Vector.getCPtr hands the vector's native pointer to the call, and a null
  /// vector becomes a zero pointer.
  /// </summary>
  public virtual Operation_AutoPointer remove(String_Vector paths, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_remove__SWIG_2(swigCPtr, String_Vector.getCPtr(paths), (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer remove(String_Vector paths) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_remove__SWIG_3(swigCPtr, String_Vector.getCPtr(paths)), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Source and target are passed as two plain strings.
  /// </summary>
  public virtual Operation_AutoPointer rename(string sourcePath, string targetPath, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_rename__SWIG_0(swigCPtr, sourcePath, targetPath, (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer rename(string sourcePath, string targetPath) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_rename__SWIG_1(swigCPtr, sourcePath, targetPath), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Batch rename takes its path pairs as a String_String_Map, passed by native pointer through
  /// String_String_Map.getCPtr.
  /// </summary>
  public virtual Operation_AutoPointer rename(String_String_Map paths, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_rename__SWIG_2(swigCPtr, String_String_Map.getCPtr(paths), (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer rename(String_String_Map paths) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_rename__SWIG_3(swigCPtr, String_String_Map.getCPtr(paths)), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the directory name and a path as two separate strings, unlike the one-string overloads
  /// that follow.
  /// </summary>
  public virtual Operation_AutoPointer createDirectory(string directoryName, string path, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_createDirectory__SWIG_0(swigCPtr, directoryName, path, (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer createDirectory(string directoryName, string path) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_createDirectory__SWIG_1(swigCPtr, directoryName, path), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer createDirectory(string path, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_createDirectory__SWIG_2(swigCPtr, path, (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer createDirectory(string path) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_createDirectory__SWIG_3(swigCPtr, path), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Batch creation from a String_Vector, following the same pointer passing as the other batch
  /// forms.
  /// </summary>
  public virtual Operation_AutoPointer createDirectory(String_Vector paths, Operation.RunType runType) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_createDirectory__SWIG_4(swigCPtr, String_Vector.getCPtr(paths), (int)runType), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Operation_AutoPointer createDirectory(String_Vector paths) {
    Operation_AutoPointer ret = new Operation_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_createDirectory__SWIG_5(swigCPtr, String_Vector.getCPtr(paths)), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owned StorageItem_AutoPointer for the given path. With the Error overload, failure
  /// details go into error.
  /// </summary>
  public virtual StorageItem_AutoPointer storageItem(string path, Error error) {
    StorageItem_AutoPointer ret = new StorageItem_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_storageItem__SWIG_0(swigCPtr, path, Error.getCPtr(error)), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual StorageItem_AutoPointer storageItem(string path) {
    StorageItem_AutoPointer ret = new StorageItem_AutoPointer(NORSANEXToolKitPINVOKE.FSManager_storageItem__SWIG_1(swigCPtr, path), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The listing comes back wrapped in a StorageItem_ObjectVector built with ownership true, so
  /// this wrapper takes responsibility for the native vector.
  /// </summary>
  public virtual StorageItem_ObjectVector directoryChildrenWithInfo(string path, Error error) {
    StorageItem_ObjectVector ret = new StorageItem_ObjectVector(NORSANEXToolKitPINVOKE.FSManager_directoryChildrenWithInfo__SWIG_0(swigCPtr, path, Error.getCPtr(error)), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual StorageItem_ObjectVector directoryChildrenWithInfo(string path) {
    StorageItem_ObjectVector ret = new StorageItem_ObjectVector(NORSANEXToolKitPINVOKE.FSManager_directoryChildrenWithInfo__SWIG_1(swigCPtr, path), true);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Boolean queries each come with and without an Error, and each checks for a pending native
  /// exception before returning.
  /// </summary>
  public virtual bool exists(string path, Error error) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_exists__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool exists(string path) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_exists__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isDirectory(string path, Error error) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_isDirectory__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isDirectory(string path) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_isDirectory__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isRegularFile(string path, Error error) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_isRegularFile__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isRegularFile(string path) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_isRegularFile__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isSymlink(string path, Error error) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_isSymlink__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isSymlink(string path) {
    bool ret = NORSANEXToolKitPINVOKE.FSManager_isSymlink__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The time is returned as the raw long from native code with no conversion in this method.
  /// </summary>
  public virtual long modificationTime(string path, Error error) {
    long ret = NORSANEXToolKitPINVOKE.FSManager_modificationTime__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual long modificationTime(string path) {
    long ret = NORSANEXToolKitPINVOKE.FSManager_modificationTime__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as modificationTime: a raw long passed through unchanged.
  /// </summary>
  public virtual long creationTime(string path, Error error) {
    long ret = NORSANEXToolKitPINVOKE.FSManager_creationTime__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual long creationTime(string path) {
    long ret = NORSANEXToolKitPINVOKE.FSManager_creationTime__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// itemSize takes three input shapes (one path, a String_Vector, or a String_String_Map), each
  /// returning a single ulong computed natively.
  /// </summary>
  public virtual ulong itemSize(string path, Error error) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_itemSize__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ulong itemSize(string path) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_itemSize__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Vector form passes the collection's native pointer; a null vector becomes a zero pointer.
  /// </summary>
  public virtual ulong itemSize(String_Vector paths, Error error) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_itemSize__SWIG_2(swigCPtr, String_Vector.getCPtr(paths), Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ulong itemSize(String_Vector paths) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_itemSize__SWIG_3(swigCPtr, String_Vector.getCPtr(paths));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Map form passes the String_String_Map's native pointer through its getCPtr.
  /// </summary>
  public virtual ulong itemSize(String_String_Map paths, Error error) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_itemSize__SWIG_4(swigCPtr, String_String_Map.getCPtr(paths), Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ulong itemSize(String_String_Map paths) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_itemSize__SWIG_5(swigCPtr, String_String_Map.getCPtr(paths));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the count from native code as a ulong; the Error overload also reports failure
  /// details.
  /// </summary>
  public virtual ulong childrenCount(string path, Error error) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_childrenCount__SWIG_0(swigCPtr, path, Error.getCPtr(error));
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ulong childrenCount(string path) {
    ulong ret = NORSANEXToolKitPINVOKE.FSManager_childrenCount__SWIG_1(swigCPtr, path);
    if (NORSANEXToolKitPINVOKE.SWIGPendingException.Pending) throw NORSANEXToolKitPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each error code is fetched from native code once, during type initialization, and stays fixed
  /// afterwards as a readonly static.
  /// </summary>
  public readonly static int ErrorCodeOpenFailed = NORSANEXToolKitPINVOKE.FSManager_ErrorCodeOpenFailed_get();
  public readonly static int ErrorCodeReadFailed = NORSANEXToolKitPINVOKE.FSManager_ErrorCodeReadFailed_get();
  public readonly static int ErrorCodeWriteFailed = NORSANEXToolKitPINVOKE.FSManager_ErrorCodeWriteFailed_get();
  public readonly static int ErrorCodeCloseFailed = NORSANEXToolKitPINVOKE.FSManager_ErrorCodeCloseFailed_get();
  public readonly static int ErrorCodeSeekFailed = NORSANEXToolKitPINVOKE.FSManager_ErrorCodeSeekFailed_get();
}

}
