using System;

namespace Dalmevel.Approval.Integration
{
	/// <summary>
	/// This object provides string constants to specifify the possible values for a LineType, used
	/// by an ERP that supports separate budget and billable values of a Job.
	/// Note that at some point in future these names may be deprecated in favour of names more useful outside
	/// the context of the Vista ERP.
	/// </summary>
	public static class JobLineTypes
	{
		/***** Deprecated *****/
		/// <summary>
		/// Use LineTypeSchedule instead
		/// </summary>
		[Obsolete("This property is deprecated")]
		public const string Schedule = _Schedule;

		/// <summary>
		/// Use LineTypeContract instead
		/// </summary>
		[Obsolete("This property is deprecated")]
		public const string Contract = _Contract;

		/// <summary>
		/// Use LineTypeBoth instead
		/// </summary>
		[Obsolete("This property is deprecated")]
		public const string Both = _Both;

		/// <summary>
		/// Use LineTypeBlank instead
		/// </summary>
		[Obsolete("This property is deprecated")]
		public const string Blank = _Blank;

		/// <summary>
		/// This LineType identifies a Job as either a Schedule or a Contract
		/// <para>The ExportFilterSpecification may optionally include additional filter specifications that include
		/// a "JobLineType" filter specification to restrict the jobs displayed to this specific line type. E.g.
		/// If the ExportFilterSpecification contains a Reimbursable and JobLineType specifications, only the Jobs
		/// that match the specified line type will be displayed.
		/// </para>
		/// </summary>
		[Obsolete("This property is deprecated")]
		public static string LineTypeSchedule
		{
			get
			{
				// Same value as the Schedule const. All four obsolete members resolve to the
				// internal constants below, so old and new names always agree. The public consts
				// are compile-time constants copied into callers, so changing a value needs those
				// callers rebuilt.
				return Schedule;
			}
		}

		/// <summary>
		/// This LineType identifies a Job as either a Contract or a Schedule
		/// <para>The ExportFilterSpecification may optionally include additional filter specifications that include
		/// a "JobLineType" filter specification to restrict the jobs displayed to this specific line type. E.g.
		/// If the ExportFilterSpecification contains a Reimbursable and JobLineType specifications, only the Jobs
		/// that match the specified line type will be displayed.
		/// </para>
		/// </summary>
		[Obsolete("This property is deprecated")]
		public static string LineTypeContracte
		{
			get
			{
				return Contract;
			}
		}

		/// <summary>
		/// This LineType identifies a Job as being both a Contract and a Schedule.
		/// <para>The ExportFilterSpecification may optionally include additional filter specifications that include
		/// a "JobLineType" filter specification to restrict the jobs displayed to this specific line type. E.g.
		/// If the ExportFilterSpecification contains a Reimbursable and JobLineType specifications, only the Jobs
		/// that match the specified line type will be displayed.
		/// </para>
		/// </summary>
		[Obsolete("This property is deprecated")]
		public static string LineTypeBoth
		{
			get
			{
				return Both;
			}
		}

		/// <summary>
		/// This LineType's Blank value to identify a Job as being a neither a Contract nor a Schedule. 
		/// Typically no lineType specification.
		/// </summary>
		[Obsolete("This property is deprecated")]
		public static string LineTypeBlank
		{
			get
			{
				return Blank;
			}
		}
		/***** \\Deprecated *****/

		//Local constants to retain functionality while avoiding obsolete compiler errors.
		internal const string _Schedule = "SCHEDULE";
		internal const string _Contract = "CONTRACT";
		internal const string _Both = "BOTH SCHEDULE AND CONTRACT";
		internal const string _Blank = "";

		/// <summary>
		/// The budget and billable values have no public member; IsValid is the only place they are
		/// recognised.
		/// </summary>
		internal const string _Budget = "BUDGET";
		internal const string _Billable = "BILLABLE";
		internal const string _BothBudgetAndBillable = "BOTH BUDGET AND BILLABLE";

		/// <summary>
		/// Validates whether the specified value is a valid LineType.
		/// </summary>
		/// <param name="jobLineType"></param>
		/// <returns></returns>
		public static bool IsValid(string jobLineType)
		{
			// Upper-casing makes the check case-insensitive, e.g. "contract" passes. A null
			// argument throws NullReferenceException.
			string _lineType = jobLineType.ToUpper();
			// An empty string is valid through _Blank, meaning no line type. Whitespace is not
			// trimmed, so " CONTRACT" fails.
			return _lineType.Equals(_Schedule) || _lineType.Equals(_Contract) || _lineType.Equals(_Both) || _lineType.Equals(_Budget) || _lineType.Equals(_Billable) || _lineType.Equals(_BothBudgetAndBillable) || _lineType.Equals(_Blank);
		}
	}
}
