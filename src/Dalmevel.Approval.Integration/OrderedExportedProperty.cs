using System;

namespace Dalmevel.Approval.Integration
{
	/// <summary>
	/// Provides an object to package information about an exported form property. The ExportedProperty
	/// includes information on the order in which the datafield would have appeared on the ExportForm.
	/// This object is used for maintaining expensesDocument exported form data.
	/// </summary>
	[Serializable]
    public struct OrderedExportedProperty
    {
		/// <summary>
		/// The name of the exported form property as defined in the Caldaria data store.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The ERP system code by which the Export Data Field is known.
		/// </summary>
		public string ExportCode { get; set; }

		/// <summary>
		/// The value of the exported form property.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// The type of Expense export that the data field is relevant for (innapropriate fields
		/// can be under a conditional template and hidden, so information would be incomplete for certain export types).
		/// use one of ExpenseTypes.NonReimbursable and ExpenseTypes.Reimbursable
		/// </summary>
		public int ExportType { get; set; }

		/// <summary>
		/// The location of the data field on the ExportForm. This should be unique.
		/// </summary>
		public int Order { get; set; }
    }
}
