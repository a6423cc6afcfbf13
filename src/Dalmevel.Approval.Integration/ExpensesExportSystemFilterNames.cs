namespace Dalmevel.Approval.Integration
{
    /// <summary>
    /// Contains system defined constants of filter names representing export types for expenses.
    /// </summary>
    public static class ExpensesExportSystemFilterNames
    {
        /// <summary>
        /// Reimbursable filter name constant.
        /// </summary>
        public static string StandardReimbursable
        {
            // Returns the matching const below. Because the property is read at run time, callers
            // using it pick up a changed value without recompiling, unlike callers of the const.
            get { return StandardReimbursableFilterName; }
        }

        /// <summary>
        /// Non Reimbursable filter name constant.
        /// </summary>
        public static string StandardNonReimbursable
        {
            // Non-reimbursable names, including this one and the PCR and fuel variants, make
            // FilterNameHelper.IsReimbursable return false.
            get { return StandardNonReimbursableFilterName; }
        }

        /// <summary>
        /// PCR Non Reimbursable filter name constant.
        /// </summary>
        public static string PCRNonReimbursable
        {
            get { return PCRNonReimbursableFilterName; }
        }

        /// <summary>
        /// Vehicle Fuel Non Reimbursable filter name constant.
        /// </summary>
        public static string VehicleFuelNonReimbursable
        {
            get { return VehicleFuelNonReimbursableFilterName; }
        }

        /// <summary>
        /// Vehicle Fuel Reimbursable filter name constant.
        /// </summary>
        public static string VehicleFuelReimbursable
        {
            get { return VehicleFuelReimbursableFilterName; }
        }

        /// <summary>
        /// Vehicle Mileage Reimbursable filter name constant.
        /// </summary>
        public static string VehicleMileageReimbursable
        {
            // Names are compared ordinally and case-sensitively in
            // FilterNameHelper.IsReimbursable, so a filter string must use exactly this spelling
            // and casing.
            get { return VehicleMileageReimbursableFilterName; }
        }

		// The following names have been put here rather than their properties for the sake of the build scripts
		// which generate the Valvatec data for filters.

		/// <summary>
		/// System defined filter name for standard reimbursable type.
		/// </summary>
        public const string StandardReimbursableFilterName = "StandardReimbursable";

		/// <summary>
		///  System defined filter name for standard non reimbursable type.
		/// </summary>        
		public const string StandardNonReimbursableFilterName = "StandardNonReimbursable";

		/// <summary>
		///  System defined filter name for PCR non reimbursable type.
		/// </summary>
		public const string PCRNonReimbursableFilterName = "PCRNonReimbursable";
        
		/// <summary>
		///  System defined filter name for vehicle fuel non reimbursable type.
		/// </summary>
		public const string VehicleFuelNonReimbursableFilterName = "VehicleFuelNonReimbursable";
        
		/// <summary>
		///  System defined filter name for vehicle mileage reimbursable type.
		/// </summary>
		public const string VehicleMileageReimbursableFilterName = "VehicleMileageReimbursable";
        
		/// <summary>
		///  System defined filter name for vehicle fuel reimbursable type.
		/// </summary>
		public const string VehicleFuelReimbursableFilterName = "VehicleFuelReimbursable";
    }
}
