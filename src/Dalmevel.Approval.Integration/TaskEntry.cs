using System;
using System.Linq;

namespace Dalmevel.Approval.Integration
{
	/// <summary>
	/// Compound JobEntry.Tasks[] object to include in the GetJobsBundle response
	/// </summary>
	[Serializable]
	public class TaskEntry
	{
		/// <summary>
		/// A unique Task identifier.
		/// <para><strong>
		/// Note that the TaskNumber specified does not include/prefix the ZLPrefix from the Expenses media.
		/// </strong></para>
		/// <para>
		/// E.g. If the actual Task numebr in the system is "ABC", the specified TaskNumber="ABC".
		/// </para>
		/// </summary>
		public string TaskNumber { get; set; }
		/// <summary>
		/// Carried inside JobEntry.Tasks through the binary bundles, so this class must stay
		/// serializable; null strings round-trip as null.
		/// </summary>
		public string TaskDescription { get; set; }
		public string TaskGroup { get; set; }
	}
}
