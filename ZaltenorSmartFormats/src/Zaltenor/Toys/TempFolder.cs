using System.Diagnostics;
using System.IO;

namespace Zaltenor.Toys {
	/// <summary>
	/// Temporary folders bound to the current process.
	/// </summary>
	public static class TempFolder {
		/// <summary>
		/// Folder named after the current process id in a Zaltenor folder under the system temp path;
		/// it is not created here.
		/// </summary>
		public static string ProcessFolder {
			get {
				return _processFolder;
			}
		}

		public static string CreateFolder() {
			return CreateFolder(ProcessFolder);
		}

		/// <summary>
		/// Retries random names until one does not exist, then creates it; the check and the create
		/// are separate steps, so another process could create the same name in between.
		/// </summary>
		public static string CreateFolder(string root) {
			string path;
			do {
				path = Path.Combine(root, Path.GetRandomFileName());
			} while (Directory.Exists(path));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Deletes this process's folder, then any folder beside it named by a number whose process
		/// id no longer exists, clearing leftovers from processes that ended. Other programs'
		/// folders in the system temp path are not looked at.
		/// </summary>
		public static void CleanUp() {
			CleanUp(ProcessFolder);
			string[] dirs;
			try {
				dirs = Directory.GetDirectories(Path.GetDirectoryName(ProcessFolder));
			} catch {
				return;
			}
			string name;
			int pid;
			foreach (string dir in dirs) {
				name = Path.GetFileName(dir);
				if (!int.TryParse(name, out pid)) {
					continue;
				}
				try {
					// GetProcessById throws when no such process is running, and only that case
					// triggers deletion.
					Process.GetProcessById(pid);
				} catch {
					CleanUp(dir);
				}
			}
		}

		/// <summary>
		/// Recursive delete; every failure, including a missing folder or locked files, is ignored.
		/// </summary>
		public static void CleanUp(string path) {
			try {
				Directory.Delete(path, true);
			} catch {
			}
		}

		private static int _pid = Process.GetCurrentProcess().Id;
		private static string _processFolder = Path.Combine(Path.GetTempPath(), "Zaltenor", _pid.ToString());
	}
}
