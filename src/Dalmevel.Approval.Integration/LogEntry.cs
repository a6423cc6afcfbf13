/*
 * Serializable log record that the job and dimension result bundles return in ResultLogs, with
 * optional key-value details.
 */
using System;
using System.Collections.Generic;

namespace Dalmevel.Approval.Integration
{
	[Serializable]
	public class LogEntry
	{
		public string Message { get; set; }
		public string Severity { get; set; }
		public IEnumerable<KeyValue> Properties { get; set; }
	}
}
