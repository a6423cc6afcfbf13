using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmevel.Approval.Integration
{
	/// <summary>
	/// Object returned by the GetJobsResultBundle.Jobs[] functionality in the Expenses Application
	/// </summary>
	[Serializable]
	public class JobEntry
	{
		/// <summary>
		/// A unique Job identifier.
		/// <para><strong>
		/// Note that the JobNumber specified includes/prefixes the ZLPrefix from the Expenses media.
		/// </strong></para>
		/// <para>
		/// E.g. If the actual Job code in the system is "MY_JOB_CODE" and the Expenses media properties
		/// specify a ZLPrefix value of "X" the specified jobNumber = "XMY_JOB_CODE".
		/// </para>
		/// <para>The Expenses user will only see the original ERP JobNumber value without the ZLPrefix. When the
		/// Expenses media is exported the ZLPrefix value is stripped out so only the original spcified JobNumber is sent to the ERP.
		/// </para>
		/// <para>
		/// Note that ZLPrefix values only apply the non-reimbursable expense and are not applied 
		/// to the other types of expense since the latter are saved in a DMS instead of directly as part of the system.
		/// </para>
		/// </summary>
		public string JobNumber { get; set; }
		public string JobDescription { get; set; }
		/// <summary>
		/// BinaryFormatter serializes the runtime object, so assign a materialised collection such
		/// as an array or List&lt;TaskEntry&gt;; a lazy LINQ query is not serializable. May be left
		/// null.
		/// </summary>
		public IEnumerable<TaskEntry> Tasks { get; set; }
	}
}
