/*
 * Hosts a COM message-viewer ActiveX control in Windows Forms by deriving from AxHost and
 * forwarding each property and method to its IMessageViewerCtl interface. AxHost creates the
 * ActiveX object from the class id and then calls AttachInterfaces, which stores that interface in
 * ocx; until then ocx is null. Every member shares the same guard. If ocx is null it throws
 * InvalidActiveXStateException, tagged with the member name and whether the call was a property
 * get, a property set or a method call. Otherwise it passes the call straight through, with no
 * conversion or caching. Callers such as MailPreview must therefore use the control only after the
 * host has created it.
 */
namespace AxMVCOM {
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Drawing.Design;

	/// <summary>
	/// The class id in this attribute and the one passed to the base constructor must stay
	/// identical, since both identify the ActiveX class to create.
	/// </summary>
	[AxHost.ClsidAttribute("{77aa5070-7ff3-429a-80ee-526f1606bc58}"), DesignTimeVisible(true)]
	public class AxMessageViewerCtl : AxHost {
		/// <summary>
		/// Typed view of the hosted ActiveX object, assigned only in AttachInterfaces; it is null
		/// before creation or when the cast there failed.
		/// </summary>
		MVCOM.IMessageViewerCtl ocx;

		/// <summary>
		/// AxHost takes the class id without braces; the constructor only records it, and the
		/// ActiveX object is created later by AxHost.
		/// </summary>
		public AxMessageViewerCtl() : base("77aa5070-7ff3-429a-80ee-526f1606bc58") {
		}

		// ======================================================================
		//		Property - MailItem(read/write)
		// ======================================================================
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1)]
		public virtual MVCOM.MailItem MailItem {
			get {
				// Reading before the ActiveX object exists throws rather than returning null, so a
				// null result here can only come from the control itself.
				if(ocx == null) {
					throw new InvalidActiveXStateException("MailItem", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.MailItem;
			}
			set {
				if(ocx == null) {
					throw new InvalidActiveXStateException("MailItem", ActiveXInvokeKind.PropertySet);
				}
				// MailPreview assigns here a MailItem read by its Broker, or null to empty the
				// view.
				ocx.MailItem = value;
			}
		}

		// ======================================================================
		//		Property - AdjustedHeight(read)
		// ======================================================================
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(5)]
		public virtual uint AdjustedHeight {
			get {
				if(ocx == null) {
					throw new InvalidActiveXStateException("AdjustedHeight", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.AdjustedHeight;
			}
		}

		// ======================================================================
		//		Property - LocalizationStrings(read/write)
		// ======================================================================
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(7)]
		public virtual string LocalizationStrings {
			get {
				if(ocx == null) {
					throw new InvalidActiveXStateException("LocalizationStrings", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.LocalizationStrings;
			}
			set {
				if(ocx == null) {
					throw new InvalidActiveXStateException("LocalizationStrings", ActiveXInvokeKind.PropertySet);
				}
				ocx.LocalizationStrings = value;
			}
		}

		// ======================================================================
		//		Property - PopupMenuVisible(read/write)
		// ======================================================================
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(8)]
		public virtual bool PopupMenuVisible {
			get {
				if(ocx == null) {
					throw new InvalidActiveXStateException("PopupMenuVisible", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PopupMenuVisible;
			}
			set {
				if(ocx == null) {
					throw new InvalidActiveXStateException("PopupMenuVisible", ActiveXInvokeKind.PropertySet);
				}
				ocx.PopupMenuVisible = value;
			}
		}

		// ======================================================================
		//		Property - PlainTextBody(read/write)
		// ======================================================================
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(10)]
		public virtual bool PlainTextBody {
			get {
				if(ocx == null) {
					throw new InvalidActiveXStateException("PlainTextBody", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.PlainTextBody;
			}
			set {
				if(ocx == null) {
					throw new InvalidActiveXStateException("PlainTextBody", ActiveXInvokeKind.PropertySet);
				}
				ocx.PlainTextBody = value;
			}
		}

		// ======================================================================
		//		Property - TransportHeader(read/write)
		// ======================================================================
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(11)]
		public virtual bool TransportHeader {
			get {
				if(ocx == null) {
					throw new InvalidActiveXStateException("TransportHeader", ActiveXInvokeKind.PropertyGet);
				}
				return ocx.TransportHeader;
			}
			set {
				if(ocx == null) {
					throw new InvalidActiveXStateException("TransportHeader", ActiveXInvokeKind.PropertySet);
				}
				ocx.TransportHeader = value;
			}
		}

		// ======================================================================
		//		Method - PrintOut
		// ======================================================================
		public virtual void PrintOut(bool vWithDialog) {
			if(ocx == null) {
				throw new InvalidActiveXStateException("PrintOut", ActiveXInvokeKind.MethodInvoke);
			}
			// The flag is passed through unchanged; whether a dialog appears is decided by the
			// control.
			ocx.PrintOut(vWithDialog);
		}

		// ======================================================================
		//		Method - Clear
		// ======================================================================
		public virtual void Clear() {
			if(ocx == null) {
				throw new InvalidActiveXStateException("Clear", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Clear();
		}

		// ======================================================================
		//		Method - ExportEMF
		// ======================================================================
		public virtual void ExportEMF(string fileName) {
			if(ocx == null) {
				throw new InvalidActiveXStateException("ExportEMF", ActiveXInvokeKind.MethodInvoke);
			}
			// The file name reaches the control exactly as given; no path checks are made on this
			// side.
			ocx.ExportEMF(fileName);
		}

		// ======================================================================
		//		Method - PrintOutEx
		// ======================================================================
		public virtual void PrintOutEx(bool vWithDialog, object browser) {
			if(ocx == null) {
				throw new InvalidActiveXStateException("PrintOutEx", ActiveXInvokeKind.MethodInvoke);
			}
			// The browser argument is typed as object and handed to COM as is, so the control
			// alone decides what it accepts.
			ocx.PrintOutEx(vWithDialog, browser);
		}

		// ======================================================================
		//		Method - ShowSearchDialog
		// ======================================================================
		public virtual void ShowSearchDialog() {
			if(ocx == null) {
				throw new InvalidActiveXStateException("ShowSearchDialog", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ShowSearchDialog();
		}

		// ======================================================================
		//		Method - ShowHTML
		// ======================================================================
		public virtual void ShowHTML(string pVal) {
			if(ocx == null) {
				throw new InvalidActiveXStateException("ShowHTML", ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ShowHTML(pVal);
		}

		/// <summary>
		/// AxHost calls this once the ActiveX object exists; it is the only place where ocx is
		/// assigned.
		/// </summary>
		protected override void AttachInterfaces() {
			try {
				// If the object does not implement IMessageViewerCtl, the cast exception is
				// swallowed and ocx stays null. Every member then throws
				// InvalidActiveXStateException instead of InvalidCastException.
				ocx = (MVCOM.IMessageViewerCtl)GetOcx();
			}
			catch(Exception) {
			}
		}
	}
}
