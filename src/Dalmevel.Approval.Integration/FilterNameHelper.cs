using System;

namespace Dalmevel.Approval.Integration
{
	/// <summary>
	/// Provides helper methods for working with Filter names within an ERP Export Integration class.
	/// </summary>
    public static class FilterNameHelper
    {
		/// <summary>
		/// Identifies whether a filter name represents a Reimbursable type.
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
        public static bool IsReimbursable(string filter)
        {
            // Ordinal, case-sensitive comparison; any other name, such as the non-reimbursable and
            // PCR filters, yields false. A null filter throws NullReferenceException.
            return (filter.Equals(ExpensesExportSystemFilterNames.StandardReimbursable) || 
                    filter.Equals(ExpensesExportSystemFilterNames.VehicleFuelReimbursable) || 
                    filter.Equals(ExpensesExportSystemFilterNames.VehicleMileageReimbursable));
        }
    }
}
