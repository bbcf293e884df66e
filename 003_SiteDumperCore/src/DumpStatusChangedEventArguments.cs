/*
 * Event data carrying a single DumpStatus value, which can be supplied through the constructor or
 * set afterwards through the property.
 */
using System;

namespace SiteDumperCore
{
    public class DumpStatusChangedEventArguments : System.EventArgs
    {
		private DumpStatus dumpStatus;

		public DumpStatus DumpStatus
		{
			get
			{
				return this.dumpStatus;
			}
			set
			{
				this.dumpStatus = value;
			}
		}

		public DumpStatusChangedEventArguments()
		{
		}

		public DumpStatusChangedEventArguments(DumpStatus dumpStatus)
		{
			this.DumpStatus = dumpStatus;
		}
    }
}
