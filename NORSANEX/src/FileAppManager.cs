/*
 * Wraps a native manager, derived from DatasetMobileManager, that records whether a file app and
 * its Pro variant are installed and which iOSApp describes each. Every piece of state has a getter
 * and setter sharing one name, overloaded by parameter, and each half forwards to its own numbered
 * native entry point. The check and migrate methods take no arguments and return nothing.
 */
namespace NORSANEX {

using System;
using System.Runtime.InteropServices;

public class FileAppManager : DatasetMobileManager {
  private HandleRef swigCPtr;

  internal FileAppManager(IntPtr cPtr, bool cMemoryOwn) : base(NORSANEXToolKitPINVOKE.FileAppManager_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FileAppManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FileAppManager() {
    Dispose();
  }

  /// <summary>
  /// Same disposal rule as the other wrappers: the native object is deleted only when owned, and
  /// only once.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NORSANEXToolKitPINVOKE.delete_FileAppManager(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public bool fileAppInstalled() {
    bool ret = NORSANEXToolKitPINVOKE.FileAppManager_fileAppInstalled__SWIG_0(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Setter half of the pair; it passes the value straight to native code.
  /// </summary>
  public void fileAppInstalled(bool value) {
    NORSANEXToolKitPINVOKE.FileAppManager_fileAppInstalled__SWIG_1(swigCPtr, value);
  }

  public bool fileAppProInstalled() {
    bool ret = NORSANEXToolKitPINVOKE.FileAppManager_fileAppProInstalled__SWIG_0(swigCPtr);
    return ret;
  }

  public void fileAppProInstalled(bool value) {
    NORSANEXToolKitPINVOKE.FileAppManager_fileAppProInstalled__SWIG_1(swigCPtr, value);
  }

  /// <summary>
  /// A zero pointer yields null. Otherwise the wrapper is built with ownership false, so disposing
  /// it never deletes the native iOSApp.
  /// </summary>
  public iOSApp fileAppiOSApp() {
    IntPtr cPtr = NORSANEXToolKitPINVOKE.FileAppManager_fileAppiOSApp__SWIG_0(swigCPtr);
    iOSApp ret = (cPtr == IntPtr.Zero) ? null : new iOSApp(cPtr, false);
    return ret;
  }

  /// <summary>
  /// A null value reaches native code as a zero pointer through iOSApp.getCPtr.
  /// </summary>
  public void fileAppiOSApp(iOSApp value) {
    NORSANEXToolKitPINVOKE.FileAppManager_fileAppiOSApp__SWIG_1(swigCPtr, iOSApp.getCPtr(value));
  }

  public iOSApp fileAppProiOSApp() {
    IntPtr cPtr = NORSANEXToolKitPINVOKE.FileAppManager_fileAppProiOSApp__SWIG_0(swigCPtr);
    iOSApp ret = (cPtr == IntPtr.Zero) ? null : new iOSApp(cPtr, false);
    return ret;
  }

  public void fileAppProiOSApp(iOSApp value) {
    NORSANEXToolKitPINVOKE.FileAppManager_fileAppProiOSApp__SWIG_1(swigCPtr, iOSApp.getCPtr(value));
  }

  public static string ErrorDomain {
    get {
      string ret = NORSANEXToolKitPINVOKE.FileAppManager_ErrorDomain_get();
      return ret;
    } 
  }

  /// <summary>
  /// Notification name and info-key strings, fetched from native code on each access.
  /// </summary>
  public static string NotificationDisplayFileAppWelcomeBubble {
    get {
      string ret = NORSANEXToolKitPINVOKE.FileAppManager_NotificationDisplayFileAppWelcomeBubble_get();
      return ret;
    } 
  }

  public static string NotificationInfoKeyDevice {
    get {
      string ret = NORSANEXToolKitPINVOKE.FileAppManager_NotificationInfoKeyDevice_get();
      return ret;
    } 
  }

  public void checkInstalledApps() {
    NORSANEXToolKitPINVOKE.FileAppManager_checkInstalledApps(swigCPtr);
  }

  public void checkFileAppUpdate() {
    NORSANEXToolKitPINVOKE.FileAppManager_checkFileAppUpdate(swigCPtr);
  }

  public void checkFileAppWelcomeBubbleASync() {
    NORSANEXToolKitPINVOKE.FileAppManager_checkFileAppWelcomeBubbleASync(swigCPtr);
  }

  public void migrateFileAppToFileAppPro() {
    NORSANEXToolKitPINVOKE.FileAppManager_migrateFileAppToFileAppPro(swigCPtr);
  }

  /// <summary>
  /// Both paths are strings computed by native code on each call.
  /// </summary>
  public string desktopClientPath() {
    string ret = NORSANEXToolKitPINVOKE.FileAppManager_desktopClientPath(swigCPtr);
    return ret;
  }

  public string desktopClientParentPath() {
    string ret = NORSANEXToolKitPINVOKE.FileAppManager_desktopClientParentPath(swigCPtr);
    return ret;
  }

}

}
