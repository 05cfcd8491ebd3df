/*
 * Public schedule fields that ScheduleEditor loads and writes back; the defaults are disabled,
 * repeating every 8 hours, first run now, last run one year later.
 */
using System;

namespace Zaltenor.Forms
{
	public class ScheduleEditorData
	{
		#region Public Data

		public bool _enabled = false;
		public DateTime _firstExe = DateTime.Now;
		public bool _repeat = true;
		public int _hours = 8;
		public int _minutes = 0;
		public int _seconds = 0;
		public bool _lastExeEnabled = false;
		public DateTime _lastExe = DateTime.Now.AddYears(1);

		#endregion
    }
}
