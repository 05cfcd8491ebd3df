namespace FolderTree.Shell {
	using App.Strings;

	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal class Images {
		static global::System.Resources.ResourceManager resourceMan;
		static global::System.Globalization.CultureInfo resourceCulture;

		internal Images() {
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if(resourceMan == null) {
					resourceMan = new global::System.Resources.ResourceManager("FolderTree.Shell.Images", typeof(Images).Assembly);
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static System.Drawing.Bitmap FirstBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString53(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap SecondBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString54(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap ThirdBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString55(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap FourthBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString56(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap FifthBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString57(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap SixthBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString58(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap SeventhBitmap() {
			object obj = ResourceManager.GetObject(StringTable.GetString59(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}

		internal static System.Drawing.Bitmap WaitImage() {
			object obj = ResourceManager.GetObject(StringTable.GetString60(), resourceCulture);
			return ((System.Drawing.Bitmap)(obj));
		}
	}
}
