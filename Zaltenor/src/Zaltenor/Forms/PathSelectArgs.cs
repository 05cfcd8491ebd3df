/*
 * Event data for PathSelected, carrying one selected path that is fixed at construction.
 */
using System;
using System.Windows.Forms;

namespace Zaltenor.Forms {
	public class PathSelectArgs : EventArgs {
		private string _path;

		public PathSelectArgs(string path)
			: base() {
			_path = path;
		}

		public string Path {
			get { return _path; }
		}
	}
}
