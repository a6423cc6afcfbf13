/*
 * Serializable pair of string key and string value, held in LogEntry.Properties.
 */
using System;

namespace Dalmevel.Approval.Integration
{
	[Serializable]
	public class KeyValue
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
