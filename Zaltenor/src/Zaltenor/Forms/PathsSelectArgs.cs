/*
 * Event data carrying an array of paths; the constructor stores the given array itself.
 */
using System;
using System.Windows.Forms;

namespace Zaltenor.Forms {
	public class PathsSelectArgs : EventArgs {
		private string[] _paths;

		public PathsSelectArgs(string[] paths)
			: base() {
			_paths = paths;
		}

		public string[] Paths {
			get { return _paths; }
		}

	}
}
