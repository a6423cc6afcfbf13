/*
 * Holds the data types for expense export: a bundle of per-expense records, ERP version info,
 * dimension entries and tables of integer codes, plus three marker attributes with no members.
 * ExpensesExportBundle and ErpSystemVersions each write themselves to a Base64 string with
 * BinaryFormatter and read themselves back from one. When reading, every type name in the stream
 * goes through ExportSerializationBinder, which admits only types from this assembly and a fixed
 * set of core-library types. Fields marked OptionalField with rising VersionAdded numbers let
 * streams that lack those fields still load, leaving them at their defaults. ExpensePropertiesV2
 * keeps custom export properties both in an ordered list and grouped by an integer export type,
 * and its preferred Add writes to both.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Dalmevel.Abstraction.TestMarkup;
using Dalmevel.Approval.Integration.DataModel;

namespace Dalmevel.Abstraction.TestMarkup
{
    /// <summary>
    /// Marker attribute with no members; in this file it is applied to ErpSystemVersions,
    /// ExpenseExportData and ExpensesExportBundle.
    /// </summary>
    public class DataBuildableAttribute : Attribute
    {

    }

    /// <summary>
    /// Marker attribute with no members, like TestableAttribute below; it carries no data of its
    /// own.
    /// </summary>
    public class InjectableAttribute : Attribute
    {
    }

    public class TestableAttribute : Attribute
    {
    }
}

namespace Dalmevel.Approval.Integration
{
    /// <summary>
    /// Integer codes 0 through 5, each given as a const and as a static property returning the same
    /// value. Callers that use the const get the number compiled into their own assembly, while
    /// callers that read the property get it at run time, so a changed value only reaches const
    /// users after they are rebuilt.
    /// </summary>
    public class CustomPropertyExportTypes
    {
        public const int CUSTOM = 0;
        public static int Custom { get { return CUSTOM; } }

        public const int NAV_DIMENSION = 1;
        public static int NavDimension { get { return NAV_DIMENSION; } }

        public const int NAV_JOB = 2;
        public static int NavJob { get { return NAV_JOB; } }
        public const int NAV_JOB_TASK = 3;
        public static int NavJobTask { get { return NAV_JOB_TASK; } }
        public const int NAV_JOB_LINE_TYPE = 4;
        public static int NavJobLineType { get { return NAV_JOB_LINE_TYPE; } }

        public const int SYSPRO_ANALYSIS_CODE = 5;
        public static int SysproAnalysisCode { get { return SYSPRO_ANALYSIS_CODE; } }
    }

    /// <summary>
    /// Serializable dimension record. DimensionNumber is nullable, so an absent number stays
    /// distinct from 0.
    /// </summary>
    [Serializable()]
    public class DimensionEntry
    {
        public string DimensionCode { get; set; }
        public string DimensionDescription { get; set; }
        public int? DimensionNumber { get; set; }
        public IEnumerable<DimensionValueEntry> DimensionValues { get; set; }
    }

    /// <summary>
    /// Serializable value of a dimension as three strings, each null unless set.
    /// </summary>
    [Serializable()]
    public class DimensionValueEntry
    {
        public string DimensionValue { get; set; }
        public string DimensionName { get; set; }
        public string DimensionGroup { get; set; }
    }

    /// <summary>
    /// Serializable list of KeyValue pairs, with a two-string Add shortcut for building it.
    /// </summary>
    [Serializable()]
    public class ErpSystemInfoList : List<KeyValue>
    {
        public ErpSystemInfoList()
        {
        }

        /// <summary>
        /// Wraps the pair in a new KeyValue and appends it through List.Add; keys are not checked,
        /// so the same key can appear more than once, kept in insertion order.
        /// </summary>
        public void Add(string key, string value)
        {
            this.Add(new KeyValue() { Key = key, Value = value });
        }
    }

    /// <summary>
    /// Resolves each type named in a BinaryFormatter stream and returns it only if it exists and
    /// passes IsAllowed. Otherwise it throws, and the throw aborts the whole deserialization.
    /// </summary>
    internal sealed class ExportSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Joining type and assembly gives an assembly-qualified name; the false argument makes
            // GetType return null for an unknown type instead of throwing, so unknown and
            // disallowed types both end in the same SerializationException.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type is not allowed: " + typeName);
            return type;
        }

        /// <summary>
        /// Recursive allow-list check. For Dictionary&lt;int, List&lt;ExportedProperty&gt;&gt;, int
        /// passes as a core-library primitive, and ExportedProperty passes as a type of this
        /// assembly, so the List passes. Both List and Dictionary then pass the
        /// System.Collections.Generic namespace rule.
        /// </summary>
        static bool IsAllowed(Type type)
        {
            // Arrays are judged by their element type, so string[] passes and int[][] recurses
            // twice before reaching int.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            // Delegates are rejected even when declared in this assembly, because this test runs
            // before the assembly test.
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            // Every generic argument must pass on its own, so a generic type from this assembly or
            // from System.Collections.Generic is still rejected if any argument fails.
            if (type.IsGenericType && !type.GetGenericArguments().All(IsAllowed))
                return false;
            // Any other type from the assembly that declares this binder passes, which covers the
            // export classes in this file.
            if (type.Assembly == typeof(ExportSerializationBinder).Assembly)
                return true;
            // Types from any assembly other than this one and the core library that holds object
            // are rejected here.
            if (type.Assembly != typeof(object).Assembly)
                return false;
            // Within the core library, only these pass. Enums pass by kind, StringComparer
            // subclasses pass for string-keyed collections, and the namespace test admits every
            // type in System.Collections.Generic, including the generic comparer types found
            // there.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(Version)
                || typeof(StringComparer).IsAssignableFrom(type)
                || type.Namespace == "System.Collections.Generic";
        }
    }

    /// <summary>
    /// Application and integration versions plus ERP info pairs, written to and read from Base64 in
    /// the same way as ExpensesExportBundle.
    /// </summary>
    [Serializable()]
    [DataBuildable()]
    public class ErpSystemVersions
    {
        public Version ApplicationVersion { get; set; }
        public Version DalmevelIntegrationVersion { get; set; }
        public ErpSystemInfoList ErpSystemInfo { get; set; }

        /// <summary>
        /// Gives new instances an empty info list. BinaryFormatter runs no constructor when
        /// reading, so a deserialized instance holds whatever list the stream held.
        /// </summary>
        public ErpSystemVersions()
        {
            ErpSystemInfo = new ErpSystemInfoList();
        }

        /// <summary>
        /// Decodes Base64 and reads the bytes with BinaryFormatter through the binder. After the
        /// argument check, any failure yields null rather than an exception.
        /// </summary>
        public static ErpSystemVersions Deserialize(string Xml)
        {
            // Only null or "" is rejected up front; whitespace or other non-Base64 text reaches
            // FromBase64String and fails inside the try.
            if (string.IsNullOrEmpty(Xml))
                throw new ArgumentException("Xml must be an Base64 Xml serialized ExpensesExportBundle.");

            ErpSystemVersions erpSystemVersions = null;
            Stream stream = null;
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // The binder is set before Deserialize, so each type name is checked before an
                // object of that type is built.
                binaryFormatter.Binder = new ExportSerializationBinder();
                stream = new MemoryStream(Convert.FromBase64String(Xml));
                // The cast throws InvalidCastException if the root object is of another type; like
                // a bad Base64 string or a rejected type, this is caught below.
                erpSystemVersions = (ErpSystemVersions)binaryFormatter.Deserialize(stream);
            }
            catch (Exception ex)
            {
                // WriteAllText replaces the file in the temp folder, so only the latest failure
                // message is kept; the method then returns null.
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "Dalmevel.Approval.Integration.log"), ex.Message);
            }
            finally
            {
                // Runs on success and on failure; stream is still null if Base64 decoding threw
                // before the MemoryStream was created.
                if (stream != null)
                    stream.Close();
            }
            return erpSystemVersions;
        }

        /// <summary>
        /// Writes the object graph into memory with BinaryFormatter and returns the bytes as
        /// Base64. No binder is set here, because binding checks only apply when reading.
        /// </summary>
        public static string Serialize(ErpSystemVersions expensesExportBundle)
        {
            if (expensesExportBundle == null)
                throw new ArgumentNullException("expensesExportBundle");
            // Stays "" if serialization throws, for example on a referenced object whose type is
            // not marked Serializable, so callers get an empty string, not an exception.
            string base64XmlString = "";
            Stream stream = null;
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                stream = new MemoryStream();
                binaryFormatter.Serialize(stream, expensesExportBundle);
                // ToArray copies only the bytes written, not the stream's unused buffer capacity.
                base64XmlString = Convert.ToBase64String(((MemoryStream)stream).ToArray());
            }
            catch (Exception ex)
            {
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "Dalmevel.Approval.Integration.log"), ex.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return base64XmlString;
        }
    }

    /// <summary>
    /// Integer balancing codes 2 through 5, each given as a const and as a static property
    /// returning the same value.
    /// </summary>
    public static class ExpenseExportBalancingTypes
    {
        public const int NavVendorJournalExportBalancingType = 2;
        public static int NavVendorJournalExport
        {
            get
            {
                return NavVendorJournalExportBalancingType;
            }
        }

        public const int NavGlAccountExportBalancingType = 3;
        public static int NavGlAccountExport
        {
            get
            {
                return NavGlAccountExportBalancingType;
            }
        }

        public const int NavBankAccountExportBalancingType = 4;
        public static int NavBankAccountExport
        {
            get
            {
                return NavBankAccountExportBalancingType;
            }
        }

        public const int EmployeeAccountExportBalancingType = 5;
        public static int EmployeeAccountExport
        {
            get
            {
                return EmployeeAccountExportBalancingType;
            }
        }
    }

    /// <summary>
    /// Flat record for a single expense that repeats the claim fields next to its own.
    /// BinaryFormatter stores the private backing fields by name, not the properties, so renaming a
    /// field changes the stored format and stops older streams from filling it.
    /// </summary>
    [Serializable()]
    [DataBuildable()]
    public class ExpenseExportData
    {
        #region Constructor
        /// <summary>
        /// Creates both property collections for new instances. Deserialization skips this
        /// constructor, so after reading, these hold only what the stream held.
        /// </summary>
        public ExpenseExportData()
        {
            ExpenseProperties = new ExpensePropertiesDictionary();
            this.ExpensePropertiesV2 = new ExpensePropertiesV2 ();
        }
        #endregion

        #region Expense Claim Properties

        string _claimSubmitter;
        public string ClaimSubmitter { get { return _claimSubmitter; } set { _claimSubmitter = value; } }

        string _claimSubmitterCode;
        public string ClaimSubmitterCode { get { return _claimSubmitterCode; } set { _claimSubmitterCode = value; } }

        Guid _claimId;
        public Guid ClaimId { get { return _claimId; } set { _claimId = value; } }

        /// <summary>
        /// OptionalField lets a stream that lacks this field still load; the field then keeps its
        /// default, 0 here. VersionAdded values in this class run from 2 to 14.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        int _claimShortId;
        public int ClaimShortId { get { return _claimShortId; } set { _claimShortId = value; } }

        string _claimDescription;
        public string ClaimDescription { get { return _claimDescription; } set { _claimDescription = value; } }

        decimal _claimAmount;
        public decimal ClaimAmount { get { return _claimAmount; } set { _claimAmount = value; } }

        decimal _claimReimburseAmount;
        public decimal ClaimReimburseAmount { get { return _claimReimburseAmount; } set { _claimReimburseAmount = value; } }

        DateTime _claimPeriodStartDate;
        public DateTime ClaimPeriodStartDate { get { return _claimPeriodStartDate; } set { _claimPeriodStartDate = value; } }

        DateTime _claimPeriodEndDate;
        public DateTime ClaimPeriodEndDate { get { return _claimPeriodEndDate; } set { _claimPeriodEndDate = value; } }

        [OptionalField(VersionAdded = 2)]
        string _claimLongLivedUrl;
        public string ClaimLongLivedUrl { get { return _claimLongLivedUrl; } set { _claimLongLivedUrl = value; } }

        [OptionalField(VersionAdded = 10)]
        string _claimSubmitterId;
        public string ClaimSubmitterId { get { return _claimSubmitterId; } set { _claimSubmitterId = value; } }
        #endregion

        #region Expense Properties

        Guid _expenseId;
        public Guid ExpenseId { get { return _expenseId; } set { _expenseId = value; } }

        [OptionalField(VersionAdded = 2)]
        int _expenseShortId;
        public int ExpenseShortId { get { return _expenseShortId; } set { _expenseShortId = value; } }

        string _expenseNumber;
        public string ExpenseNumber { get { return _expenseNumber; } set { _expenseNumber = value; } }

        string _expensesCompanyKey;
        public string ExpensesCompanyKey { get { return _expensesCompanyKey; } set { _expensesCompanyKey = value; } }

        string _expensesCompanyName;
        public string ExpensesCompanyName { get { return _expensesCompanyName; } set { _expensesCompanyName = value; } }

        string _expenseDescription;
        public string ExpenseDescription { get { return _expenseDescription; } set { _expenseDescription = value; } }

        string _expensePaymentMethod;
        public string ExpensePaymentMethod { get { return _expensePaymentMethod; } set { _expensePaymentMethod = value; } }

        bool _expenseReimburse;
        public bool ExpenseReimburse { get { return _expenseReimburse; } set { _expenseReimburse = value; } }

        decimal _expenseAmount;
        public decimal ExpenseAmount { get { return _expenseAmount; } set { _expenseAmount = value; } }

        string _expenseAmountCurrency;
        public string ExpenseAmountCurrency { get { return _expenseAmountCurrency; } set { _expenseAmountCurrency = value; } }

        decimal _expenseForeignAmount;
        public decimal ExpenseForeignAmount { get { return _expenseForeignAmount; } set { _expenseForeignAmount = value; } }

        string _expenseForeignCurrency;
        public string ExpenseForeignCurrency { get { return _expenseForeignCurrency; } set { _expenseForeignCurrency = value; } }

        decimal _expenseSalesTaxForeignAmount;
        public decimal ExpenseSalesTaxForeignAmount { get { return _expenseSalesTaxForeignAmount; } set { _expenseSalesTaxForeignAmount = value; } }

        string _expenseSalesTaxForeignCurrency;
        public string ExpenseSalesTaxForeignCurrency { get { return _expenseSalesTaxForeignCurrency; } set { _expenseSalesTaxForeignCurrency = value; } }

        decimal _expenseNetAmount;
        public decimal ExpenseNetAmount { get { return _expenseNetAmount; } set { _expenseNetAmount = value; } }

        decimal _expenseNetForeignAmount;
        public decimal ExpenseNetForeignAmount { get { return _expenseNetForeignAmount; } set { _expenseNetForeignAmount = value; } }

        decimal _expenseExchangeRate;
        public decimal ExpenseExchangeRate { get { return _expenseExchangeRate; } set { _expenseExchangeRate = value; } }

        bool _expenseCanClaimSalesTax;
        public bool ExpenseCanClaimSalesTax { get { return _expenseCanClaimSalesTax; } set { _expenseCanClaimSalesTax = value; } }

        decimal _expenseSalesTaxAmount;
        public decimal ExpenseSalesTaxAmount { get { return _expenseSalesTaxAmount; } set { _expenseSalesTaxAmount = value; } }

        string _expenseSalesTaxCurrency;
        public string ExpenseSalesTaxCurrency { get { return _expenseSalesTaxCurrency; } set { _expenseSalesTaxCurrency = value; } }

        bool _expenseHasReceipt;
        public bool ExpenseHasReceipt { get { return _expenseHasReceipt; } set { _expenseHasReceipt = value; } }

        string _expenseJustification;
        public string ExpenseJustification { get { return _expenseJustification; } set { _expenseJustification = value; } }

        DateTime _expenseTransactionDate;
        public DateTime ExpenseTransactionDate { get { return _expenseTransactionDate; } set { _expenseTransactionDate = value; } }

        DateTime _expenseCreatedDate;
        public DateTime ExpenseCreatedDate { get { return _expenseCreatedDate; } set { _expenseCreatedDate = value; } }

        string _expenseTypeGLCode;
        public string ExpenseTypeGLCode { get { return _expenseTypeGLCode; } set { _expenseTypeGLCode = value; } }

        string _expenseTypeGroup;
        public string ExpenseTypeGroup { get { return _expenseTypeGroup; } set { _expenseTypeGroup = value; } }

        string _expenseTypeType;
        public string ExpenseTypeType { get { return _expenseTypeType; } set { _expenseTypeType = value; } }

        string _expenseTypeDisplayName;
        public string ExpenseTypeDisplayName { get { return _expenseTypeDisplayName; } set { _expenseTypeDisplayName = value; } }

        string _expenseVendorName;
        public string ExpenseVendorName { get { return _expenseVendorName; } set { _expenseVendorName = value; } }

        bool _expenseIsRechargeable;
        public bool ExpenseIsRechargeable { get { return _expenseIsRechargeable; } set { _expenseIsRechargeable = value; } }

        string _expenseRechargeClientName;
        public string ExpenseRechargeClientName { get { return _expenseRechargeClientName; } set { _expenseRechargeClientName = value; } }

        /// <summary>
        /// Older property store kept beside ExpensePropertiesV2; both are created empty by the
        /// constructor.
        /// </summary>
        ExpensePropertiesDictionary _expenseProperties;
        public ExpensePropertiesDictionary ExpenseProperties { get { return _expenseProperties; } set { _expenseProperties = value; } }

        [OptionalField(VersionAdded = 2)]
        string _expenseLongLivedUrl;
        public string ExpenseLongLivedUrl { get { return _expenseLongLivedUrl; } set { _expenseLongLivedUrl = value; } }

        [OptionalField(VersionAdded = 3)]
        string _expenseSalesTaxExportCode;
        public string ExpenseSalesTaxExportCode { get { return _expenseSalesTaxExportCode; } set { _expenseSalesTaxExportCode = value; } }


        [OptionalField(VersionAdded = 3)]
        string _expenseNoSalesTaxExportCode;
        public string ExpenseNoSalesTaxExportCode { get { return _expenseNoSalesTaxExportCode; } set { _expenseNoSalesTaxExportCode = value; } }

        [OptionalField(VersionAdded = 3)]
        decimal _expenseSalesTaxRate;
        public decimal ExpenseSalesTaxRate { get { return _expenseSalesTaxRate; } set { _expenseSalesTaxRate = value; } }

        [OptionalField(VersionAdded = 3)]
        decimal _expenseNoSalesTaxAmount;
        public decimal ExpenseNoSalesTaxAmount { get { return _expenseNoSalesTaxAmount; } set { _expenseNoSalesTaxAmount = value; } }

        [OptionalField(VersionAdded = 4)]
        string _expensePaymentMethodExportCode;
        public string ExpensePaymentMethodExportCode { get { return _expensePaymentMethodExportCode; } set { _expensePaymentMethodExportCode = value; } }

        [OptionalField(VersionAdded = 4)]
        bool _expensePaymentMethodControlAccountEnabled;
        public bool ExpensePaymentMethodControlAccountEnabled { get { return _expensePaymentMethodControlAccountEnabled; } set { _expensePaymentMethodControlAccountEnabled = value; } }

        [OptionalField(VersionAdded = 4)]
        string _expensePaymentControlAccountExportCode;
        public string ExpensePaymentControlAccountExportCode { get { return _expensePaymentControlAccountExportCode; } set { _expensePaymentControlAccountExportCode = value; } }

        [OptionalField(VersionAdded = 5)]
        int _cardTransactionNo;
        public int CardTransactionNo { get { return _cardTransactionNo; } set { _cardTransactionNo = value; } }

        /// <summary>
        /// A stream without this field leaves it null despite the constructor, so code reading
        /// ExpensePropertiesV2 from a deserialized record must handle null.
        /// </summary>
        [OptionalField(VersionAdded = 6)]
        ExpensePropertiesV2 _expensePropertiesV2;
        public ExpensePropertiesV2 ExpensePropertiesV2 { get { return _expensePropertiesV2; } set { _expensePropertiesV2 = value; } }

        [OptionalField(VersionAdded = 7)]
        string _expensePaymentMethodName;
        public string ExpensePaymentMethodName { get { return _expensePaymentMethodName; } set { _expensePaymentMethodName = value; } }

        [OptionalField(VersionAdded = 7)]
        string _expenseBatchName;
        public string ExpenseBatchName { get { return _expenseBatchName; } set { _expenseBatchName = value; } }

        [OptionalField(VersionAdded = 7)]
        string _expenseTemplateName;
        public string ExpenseTemplateName { get { return _expenseTemplateName; } set { _expenseTemplateName = value; } }

        [OptionalField(VersionAdded = 8)]
        int _expensePaymentMethodExportType;
        public int ExpensePaymentMethodExportType { get { return _expensePaymentMethodExportType; } set { _expensePaymentMethodExportType = value; } }

        [OptionalField(VersionAdded = 9)]
        bool _isExpenseVirtual;
        public bool IsExpenseVirtual { get { return _isExpenseVirtual; } set { _isExpenseVirtual = value; } }

        [OptionalField(VersionAdded = 11)]
        string _claimSummary;
        public string ClaimSummary { get { return _claimSummary; } set { _claimSummary = value; } }

        [OptionalField(VersionAdded = 11)]
        string _claimSummaryShort;
        public string ClaimSummaryShort { get { return _claimSummaryShort; } set { _claimSummaryShort = value; } }

        [OptionalField(VersionAdded = 11)]
        string _expenseSummary;
        public string ExpenseSummary { get { return _expenseSummary; } set { _expenseSummary = value; } }

        [OptionalField(VersionAdded = 12)]
        string _expenseOriginalDescription;
        public string ExpenseOriginalDescription { get { return _expenseOriginalDescription; } set { _expenseOriginalDescription = value; } }

        [OptionalField(VersionAdded = 12)]
        string _expenseNotes;
        public string ExpenseNotes { get { return _expenseNotes; } set { _expenseNotes = value; } }

        [OptionalField(VersionAdded = 13)]
        string _expenseSalesTaxExportType;
        public string ExpenseSalesTaxExportType
        {
            get { return _expenseSalesTaxExportType; }
            set { _expenseSalesTaxExportType = value; }
        }

        [OptionalField(VersionAdded = 14)]
        int _expenseExportBalancingType;
        public int ExpenseExportBalancingType
        {
            get { return _expenseExportBalancingType; }
            set { _expenseExportBalancingType = value; }
        }

        [OptionalField(VersionAdded = 14)]
        string _expenseExportBalancingCode;
        public string ExpenseExportBalancingCode
        {
            get { return _expenseExportBalancingCode; }
            set { _expenseExportBalancingCode = value; }
        }
        #endregion

    }

    /// <summary>
    /// Serializable list of per-expense records that adds no members to List.
    /// </summary>
    [Serializable()]
    public class ExpenseExportDataList : List<ExpenseExportData>
    {
        #region Constructor
        public ExpenseExportDataList()
        {
        }
        #endregion
    }

    /// <summary>
    /// Record type codes 0 and 1, each given as a const and as a static property returning the same
    /// value.
    /// </summary>
    public static class ExpenseExportRecordTypes
    {
        public const int PurchaseInvoiceRecordType = 0;
        public static int PurchaseInvoice
        {
            get
            {
                return PurchaseInvoiceRecordType;
            }
        }

        public const int JournalRecordType = 1;
        public static int Journal
        {
            get
            {
                return JournalRecordType;
            }
        }
    }

    /// <summary>
    /// Custom export properties kept in three places: an untyped list used only by the obsolete
    /// members, a dictionary of lists keyed by integer export type, and a list of
    /// OrderedExportedProperty that is sorted by Order when read.
    /// </summary>
    [Serializable]
    public class ExpensePropertiesV2
    {
        /// <summary>
        /// Struct, so the lists hold copies; TryGetProperty hands back the three strings, and
        /// changing a copy does not change the stored entry.
        /// </summary>
        [Serializable()]
        public struct ExportedProperty
        {
            public string Name { get; set; }
            public string ExportCode { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Written only by the obsolete Add and read only by the obsolete TryGetProperty.
        /// </summary>
        List<ExportedProperty> exportedProperties = new List<ExportedProperty>();

        /// <summary>
        /// Each list keeps insertion order, and the index used by TryGetProperty counts within a
        /// single export type.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        Dictionary<int, List<ExportedProperty>> typedExportedProperties = new Dictionary<int, List<ExportedProperty>>();

        /// <summary>
        /// BinaryFormatter runs no field initializers, so a stream without this field would leave
        /// the dictionary null, and Add or TryGetProperty would then throw. This callback runs
        /// before fields are filled, so a stream that does hold the field replaces this empty
        /// dictionary.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            typedExportedProperties = new Dictionary<int, List<ExportedProperty>>();
        }

        /// <summary>
        /// Stored in insertion order; sorting by Order happens only when read.
        /// </summary>
        List<OrderedExportedProperty> orderedExportedProperties = new List<OrderedExportedProperty>();

        /// <summary>
        /// This property is a replacement for ExportedProperties, represents
        /// a correct order of the array items (Index fields) and it is the right
        /// way to implement uplift files export.
        /// </summary>
        public IList<OrderedExportedProperty> OrderedExportedProperties
        {
            // Returns a new sorted list on every call, so adding to the result does not change
            // this object; use Add instead.
            get { return GetSortedProperties(); }
            // Copies into a new list, and a null value throws from ToList. Only the ordered list
            // is replaced; the typed groups are left as they were.
            set { orderedExportedProperties = value.ToList(); }
        }

        public Dictionary<int, List<ExportedProperty>> TypedExportedProperties
        {
            // Returns the live dictionary, so changes made through it change this object.
            get { return typedExportedProperties; }
        }

        public List<ExportedProperty> ExportedProperties
        {
            get { return exportedProperties; }
        }

        public IList<OrderedExportedProperty> GetSortedProperties()
        {
            // OrderBy is stable, so equal Order values keep insertion order: A, B, C added with
            // Orders 2, 1, 2 read back as B, A, C.
            return orderedExportedProperties.OrderBy(ep => ep.Order).ToList();
        }

        /// <summary>
        /// This is a preferred method of adding properties.
        /// </summary>
        public void Add(OrderedExportedProperty orderedExportedProperty)
        {
            // Writes to the ordered list first, then to the typed group for its ExportType, so
            // properties added this way are visible through both views.
            orderedExportedProperties.Add(orderedExportedProperty);

            Add(orderedExportedProperty.ExportType, orderedExportedProperty.Name, orderedExportedProperty.Value, orderedExportedProperty.ExportCode);
        }

        /// <summary>
        /// Appends to the group for exportType, creating the group on first use. Duplicate names
        /// are kept, and the ordered list is not touched, so properties added only through this
        /// overload never appear in OrderedExportedProperties.
        /// </summary>
        public void Add(int exportType, string name, string value, string exportCode)
        {
            List<ExportedProperty> exportedProps;
            if (!typedExportedProperties.TryGetValue(exportType, out exportedProps))
            {
                exportedProps = new List<ExportedProperty>();
                typedExportedProperties.Add(exportType, exportedProps);
            }

            exportedProps.Add(new ExportedProperty {
                Name = name,
                Value = value,
                ExportCode = exportCode
            });
        }

        /// <summary>
        /// Finds the group, then the index within it. After adding X and then Y under type 1, (1,
        /// 0) gives X and (1, 1) gives Y, while (1, 2) and any type with no group return false.
        /// </summary>
        public bool TryGetProperty(int exportType, int index, out string propertyName, out string exportCode, out string value)
        {
            List<ExportedProperty> exportedProps;
            // Short-circuit evaluation means the list's Count is read only when the group exists.
            if (!this.typedExportedProperties.TryGetValue(exportType, out exportedProps) || index < 0 || index >= exportedProps.Count)
            {
                // The out parameters must be set on every path, so all three are null when false
                // is returned.
                propertyName = exportCode = value = null;
                return false;
            }

            var property = exportedProps[index];
            propertyName = property.Name;
            exportCode = property.ExportCode;
            value = property.Value;

            return true;        
        }

        /// <summary>
        /// Writes only to the untyped list, so these entries are invisible to the typed lookups and
        /// to OrderedExportedProperties.
        /// </summary>
        [Obsolete]
        public void Add(string name, string exportCode, string value)
        {
            exportedProperties.Add(new ExportedProperty {
                Name = name,
                ExportCode = exportCode,
                Value = value
            });
        }

        /// <summary>
        /// Reads only the untyped list; the index counts every property added through the obsolete
        /// Add, in insertion order.
        /// </summary>
        [Obsolete]
        public bool TryGetProperty(int index, out string propertyName, out string exportCode, out string value)
        {
            if (index < 0 || index >= exportedProperties.Count)
            {
                propertyName = exportCode = value = null;
                return false;
            }

            var property = exportedProperties[index];
            propertyName = property.Name;
            exportCode = property.ExportCode;
            value = property.Value;

            return true;
        }       
    }

    /// <summary>
    /// One export run: identifiers, company key, tax and field-usage flags, a record type code and
    /// the per-expense records, written to and read from Base64 as a single BinaryFormatter graph.
    /// </summary>
    [Serializable()]
    [DataBuildable()]
    public class ExpensesExportBundle
    {
        /// <summary>
        /// Creates an empty record list for new instances; deserialized instances take the list
        /// from the stream instead.
        /// </summary>
        public ExpensesExportBundle()
        {
            ExpenseExportDataList = new ExpenseExportDataList();
        }

        Guid _expensesExportId;
        public Guid ExpensesExportId { get { return _expensesExportId; } set { _expensesExportId = value; } }

        string _exportFilterName;
        public string ExportFilterName { get { return _exportFilterName; } set { _exportFilterName = value; } }

        DateTime _createdDate;
        public DateTime CreatedDate { get { return _createdDate; } set { _createdDate = value; } }

        ExpenseExportDataList _expenseExportDataList;
        public ExpenseExportDataList ExpenseExportDataList { get { return _expenseExportDataList; } set { _expenseExportDataList = value; } }

        string _companyKey;
        public string CompanyKey { get { return _companyKey; } set { _companyKey = value; } }

        [OptionalField(VersionAdded = 2)]
        string _exportIntegrationParam;
        public string ExportIntegrationParam { get { return _exportIntegrationParam; } set { _exportIntegrationParam = value; } }

        bool _enableExportSdk;
        public bool EnableExportSDK { get { return _enableExportSdk; } set { _enableExportSdk = value; } }

        bool _salesTaxReclaimEnabled;
        public bool SalesTaxReclaimEnabled { get { return _salesTaxReclaimEnabled; } set { _salesTaxReclaimEnabled = value; } }

        string _defaultNoSalesTaxExportCode;
        public string DefaultNoSalesTaxExportCode { get { return _defaultNoSalesTaxExportCode; } set { _defaultNoSalesTaxExportCode = value; } }

        bool _disableSalesTaxRateCheck;
        public bool DisableSalesTaxRateCheck { get { return _disableSalesTaxRateCheck; } set { _disableSalesTaxRateCheck = value; } }

        bool _forceSalesTaxRecalculation;
        public bool ForceSalesTaxRecalculation { get { return _forceSalesTaxRecalculation; } set { _forceSalesTaxRecalculation = value; } }

        bool _useHeaderTaxLiableField;
        public bool UseHeaderTaxLiableField { get { return _useHeaderTaxLiableField; } set { _useHeaderTaxLiableField = value; } }

        bool _useDocAmountIncludingTaxField;
        public bool UseDocAmountIncludingTaxField { get { return _useDocAmountIncludingTaxField; } set { _useDocAmountIncludingTaxField = value; } }

        /// <summary>
        /// The field name differs from the property name; BinaryFormatter stores the field name, so
        /// renaming this field changes the format even if the property keeps its name.
        /// </summary>
        int _useExpenseExportRecordType;
        public int ExpenseExportRecordType { get { return _useExpenseExportRecordType; } set { _useExpenseExportRecordType = value; } }
        /// <remarks>If the Base64 Xml string is null or empty an ArgumentException is thrown.</remarks>
        public static ExpensesExportBundle Deserialize(string Xml)
        {
            // Past this check, a bad Base64 string, a type the binder rejects or a root of the
            // wrong type is caught and logged, and the method returns null.
            if (string.IsNullOrEmpty(Xml))
                throw new ArgumentException("Xml must be an Base64 Xml serialized ExpensesExportBundle.");

            ExpensesExportBundle expensesExportBundle = null;
            Stream stream = null;
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Every type name in the stream is passed to the binder before its object is
                // created.
                binaryFormatter.Binder = new ExportSerializationBinder();
                stream = new MemoryStream(Convert.FromBase64String(Xml));
                expensesExportBundle = (ExpensesExportBundle)binaryFormatter.Deserialize(stream);
            }
            catch (Exception ex)
            {
                // Replaces the temp log file with this message; only the latest failure from
                // either class's Serialize or Deserialize is kept.
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "Dalmevel.Approval.Integration.log"), ex.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return expensesExportBundle;
        }

        /// <remarks>If the parsed ExpensesExportBundle is null an ArgumentNullException is thrown.</remarks>
        public static string Serialize(ExpensesExportBundle expensesExportBundle)
        {
            // Once the argument is known to be non-null, any failure leaves the return value as ""
            // instead of throwing.
            if (expensesExportBundle == null)
                throw new ArgumentNullException("expensesExportBundle");
            string base64XmlString = "";
            Stream stream = null;
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                stream = new MemoryStream();
                binaryFormatter.Serialize(stream, expensesExportBundle);
                // The cast holds because stream was just created as a MemoryStream; ToArray copies
                // only the bytes written.
                base64XmlString = Convert.ToBase64String(((MemoryStream)stream).ToArray());
            }
            catch (Exception ex)
            {
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "Dalmevel.Approval.Integration.log"), ex.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return base64XmlString;
        }
    }
}
