/*
 * Round-trips the integration's exchange types (export bundles, result bundles, ERP version info,
 * and dimension and job requests and answers) through their own Serialize and Deserialize methods,
 * then checks what comes back. Where a test plays the ERP side, it reads or writes Base64 with a
 * plain BinaryFormatter through ToBase64 and FromBase64, so each payload crosses between the
 * library's methods and the plain formatter. A surrogate writes ExpensePropertiesV2 in an older
 * shape, so the library's reading of older payloads can be checked. Other tests cover
 * ExpensePropertiesV2 look-ups, the classifier helpers, input checks and the version that
 * IntegrationInfo reports. No test depends on another's result, and one of them deletes and reads
 * a log file in the temp folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Dalmevel.Approval.Integration.Tests
{
    public class IntegrationJobTests
    {
        // The integration's side of the dimension and job look-ups: BinaryFormatter used directly, as the library has no method for it.
        static string ToBase64(object graph, ISurrogateSelector selector = null)
        {
            // The bytes are taken with ToArray after Serialize, so the stream position left at the
            // end does not matter.
            var stream = new MemoryStream();
            // With a null selector the formatter uses no surrogates, and passing one lets a test
            // change how chosen types are written.
            new BinaryFormatter { SurrogateSelector = selector }.Serialize(stream, graph);
            return Convert.ToBase64String(stream.ToArray());
        }

        static T FromBase64<T>(string base64)
        {
            // No binder or selector is set, so this reads the graph the library wrote. The cast
            // throws if the root object is not a T.
            return (T)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(base64)));
        }

        static OrderedExportedProperty Property(string name, int exportType, int order)
        {
            // Code and value are derived from the name, so "Region" gives export code "REGION" and
            // value "Region value", which later assertions compare against.
            return new OrderedExportedProperty { Name = name, ExportCode = name.ToUpper(), Value = name + " value", ExportType = exportType, Order = order };
        }

        // Writes ExpensePropertiesV2 as an earlier version did, without its optional typedExportedProperties field.
        class EarlierPropertiesV2Surrogate : ISerializationSurrogate
        {
            /// <summary>
            /// Only these two fields are written, and the ordered list comes from
            /// GetSortedProperties, so the stream has no typed field at all.
            /// </summary>
            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
            {
                info.AddValue("exportedProperties", ((ExpensePropertiesV2)obj).ExportedProperties);
                info.AddValue("orderedExportedProperties", ((ExpensePropertiesV2)obj).GetSortedProperties());
            }

            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
            {
                // The surrogate is registered only on the writing side, in ToBase64. Reading back
                // goes through ExpensesExportBundle.Deserialize, which is not given this selector.
                throw new NotSupportedException();
            }
        }

        #region Export a batch of expenses

        [Fact]
        public void ExportBundleCarriesItsExpensesAndTheirProperties()
        {
            // The decimal literal lets the exact amount 12.50 be compared after the round trip.
            var expense = new ExpenseExportData { ExpenseNumber = "EXP-1", ExpenseAmount = 12.50m, ExpensePaymentMethodExportType = PaymentMethodErpExportTypes.NavGLAccount };
            expense.ExpenseProperties["Project"] = "P-7";
            // The one typed property has the NavDimension type, so after reading it is index 0
            // among that type's properties, as the last assertion checks.
            expense.ExpensePropertiesV2.Add(Property("Department", CustomPropertyExportTypes.NavDimension, 1));
            var bundle = new ExpensesExportBundle { ExportFilterName = ExpensesExportSystemFilterNames.StandardReimbursable };
            bundle.ExpenseExportDataList.Add(expense);

            // The read bundle is a new object, so every assertion below checks what survived the
            // payload.
            var read = ExpensesExportBundle.Deserialize(ExpensesExportBundle.Serialize(bundle));

            Assert.Equal(ExpensesExportSystemFilterNames.StandardReimbursable, read.ExportFilterName);
            var readExpense = Assert.Single(read.ExpenseExportDataList);
            Assert.Equal("EXP-1", readExpense.ExpenseNumber);
            Assert.Equal(12.50m, readExpense.ExpenseAmount);
            // The value is set through NavGLAccount but expected as NAV_GL_ACCOUNT, so the test
            // requires both names to give the same value.
            Assert.Equal(PaymentMethodErpExportTypes.NAV_GL_ACCOUNT, readExpense.ExpensePaymentMethodExportType);
            Assert.Equal("P-7", readExpense.ExpenseProperties["Project"]);
            Assert.Equal("Department value", Assert.Single(readExpense.ExpensePropertiesV2.OrderedExportedProperties).Value);
            string name, exportCode, value;
            Assert.True(readExpense.ExpensePropertiesV2.TryGetProperty(CustomPropertyExportTypes.NavDimension, 0, out name, out exportCode, out value));
        }

        [Fact]
        public void ExportBundleDeserializeRefusesTypesOutsideTheContractAndLogsWhy()
        {
            // An ArrayList holding one string is written with the plain formatter, so the
            // payload's root type is not one the export contract lists.
            var payload = ToBase64(new ArrayList { "not an export bundle" });
            var logPath = Path.Combine(Path.GetTempPath(), "Dalmevel.Approval.Integration.log");
            // Clearing the log first means the later Contains can only match text written by this
            // Deserialize call. File.Delete does nothing when the file is absent.
            File.Delete(logPath);

            // A refusal shows as a null result rather than an exception, and the log names the
            // refused type in full.
            Assert.Null(ExpensesExportBundle.Deserialize(payload));
            Assert.Contains("Type is not allowed: System.Collections.ArrayList", File.ReadAllText(logPath));
        }

        [Fact]
        public void SerializeAndDeserializeRejectMissingInput()
        {
            // Assert.Throws matches the exact exception type. So these lines pin that Deserialize
            // on empty or null input throws ArgumentException itself, while Serialize on null
            // throws ArgumentNullException.
            Assert.Throws<ArgumentException>(() => ExpensesExportBundle.Deserialize(""));
            Assert.Throws<ArgumentNullException>(() => ExpensesExportBundle.Serialize(null));
            Assert.Throws<ArgumentException>(() => ErpSystemVersions.Deserialize(null));
            Assert.Throws<ArgumentNullException>(() => ErpSystemVersions.Serialize(null));
            Assert.Throws<ArgumentNullException>(() => GetDimensionsBundle.Serialize(null));
            Assert.Throws<ArgumentNullException>(() => GetJobsBundle.Serialize(null));
        }

        #endregion

        #region Read an expense's exported properties

        [Fact]
        public void ExportedPropertiesAreReadInOrderAndByExportType()
        {
            var properties = new ExpensePropertiesV2();
            // The properties are added out of order (orders 3, 1, 2), so the reading order Area,
            // Region, Job can only come from Order.
            properties.Add(Property("Job", CustomPropertyExportTypes.NavJob, 3));
            properties.Add(Property("Area", CustomPropertyExportTypes.NavDimension, 1));
            properties.Add(Property("Region", CustomPropertyExportTypes.NavDimension, 2));
            // This three-string Add has no export type or order. The next assertion shows it is
            // kept out of OrderedExportedProperties, and it is read by index alone.
            properties.Add("Legacy", "LEG", "old");

            Assert.Equal(new[] { "Area", "Region", "Job" }, properties.OrderedExportedProperties.Select(p => p.Name));
            Assert.Equal(new[] { 1, 2, 3 }, properties.GetSortedProperties().Select(p => p.Order));

            string name, exportCode, value;
            // The index counts only NavDimension properties in Order. Area is index 0, so index 1
            // gives Region with the values that Property derived.
            Assert.True(properties.TryGetProperty(CustomPropertyExportTypes.NavDimension, 1, out name, out exportCode, out value));
            Assert.Equal(new[] { "Region", "REGION", "Region value" }, new[] { name, exportCode, value });
            // The overload without an export type reads the untyped entries, where Legacy is index
            // 0.
            Assert.True(properties.TryGetProperty(0, out name, out exportCode, out value));
            Assert.Equal(new[] { "Legacy", "LEG", "old" }, new[] { name, exportCode, value });
        }

        [Fact]
        public void TryGetPropertyAnswersFalseAndNullsForUnknownTypeOrIndex()
        {
            var properties = new ExpensePropertiesV2();
            properties.Add(Property("Area", CustomPropertyExportTypes.NavDimension, 1));
            properties.Add("Legacy", "LEG", "old");
            string name, exportCode, value;

            // SysproAnalysisCode has no entries. NavDimension index 1 is past the single Area
            // entry, -1 is below the range, and untyped index 1 is past the single Legacy entry.
            Assert.False(properties.TryGetProperty(CustomPropertyExportTypes.SysproAnalysisCode, 0, out name, out exportCode, out value));
            Assert.False(properties.TryGetProperty(CustomPropertyExportTypes.NavDimension, 1, out name, out exportCode, out value));
            Assert.False(properties.TryGetProperty(CustomPropertyExportTypes.NavDimension, -1, out name, out exportCode, out value));
            Assert.False(properties.TryGetProperty(1, out name, out exportCode, out value));
            // Only the last call's out values are checked here: a false answer leaves all three
            // null.
            Assert.True(name == null && exportCode == null && value == null);
        }

        [Fact]
        public void PropertiesFromAnEarlierVersionTakeTypedProperties()
        {
            var bundle = new ExpensesExportBundle();
            bundle.ExpenseExportDataList.Add(new ExpenseExportData());
            var selector = new SurrogateSelector();
            // StreamingContextStates.All matches the formatter's default context, so every
            // ExpensePropertiesV2 in the graph is written through the surrogate.
            selector.AddSurrogate(typeof(ExpensePropertiesV2), new StreamingContext(StreamingContextStates.All), new EarlierPropertiesV2Surrogate());

            // The bundle is written with the surrogate but read by the library, so the library
            // must accept a payload that lacks the typed field.
            var properties = ExpensesExportBundle.Deserialize(ToBase64(bundle, selector)).ExpenseExportDataList[0].ExpensePropertiesV2;
            string name, exportCode, value;

            // With no typed field in the payload, the typed look-up fails, yet Add still accepts a
            // typed property and it reads back at index 0.
            Assert.False(properties.TryGetProperty(CustomPropertyExportTypes.NavDimension, 0, out name, out exportCode, out value));
            properties.Add(Property("Area", CustomPropertyExportTypes.NavDimension, 1));
            Assert.True(properties.TryGetProperty(CustomPropertyExportTypes.NavDimension, 0, out name, out exportCode, out value));
        }

        #endregion

        #region Report the export's result

        [Fact]
        public void ResultBundleCarriesCodeMessageParamAndLogs()
        {
            var result = new ExpensesExportResultBundle
            {
                ExportResultCode = ExpensesExportResultCodes.ErpExportInvalidJob,
                ExportResultMessage = "Job J-9 is closed",
                ExportIntegrationParam = "Server=erp",
                ExportResultLogs = new List<LogEntry> { new LogEntry { Message = "closed", Severity = "Error", Properties = new List<KeyValue> { new KeyValue { Key = "Job", Value = "J-9" } } } }
            };

            var read = ExpensesExportResultBundle.Deserialize(ExpensesExportResultBundle.Serialize(result));

            // After the round trip, the ErpExportInvalidJob constant is expected to read back as
            // this numeric code.
            Assert.Equal(2028, read.ExportResultCode);
            Assert.Equal("Job J-9 is closed", read.ExportResultMessage);
            Assert.Equal("Server=erp", read.ExportIntegrationParam);
            // The log list and its property list must each hold exactly one entry, so nested
            // collections survive the payload.
            Assert.Equal("J-9", Assert.Single(Assert.Single(read.ExportResultLogs).Properties).Value);
        }

        #endregion

        #region Tell the ERP system's versions

        [Fact]
        public void ErpSystemVersionsPassTheBinder()
        {
            // Version equality also compares unset parts, so 7.1 must come back without a build
            // number and 3.2.1 with all three parts.
            var versions = new ErpSystemVersions { ApplicationVersion = new Version(7, 1), DalmevelIntegrationVersion = new Version(3, 2, 1) };
            versions.ErpSystemInfo.Add("Database", "NAV 2018");

            var read = ErpSystemVersions.Deserialize(ErpSystemVersions.Serialize(versions));

            Assert.Equal(new Version(7, 1), read.ApplicationVersion);
            Assert.Equal(new Version(3, 2, 1), read.DalmevelIntegrationVersion);
            // The predicate form requires exactly one ErpSystemInfo entry keyed Database.
            Assert.Equal("NAV 2018", Assert.Single(read.ErpSystemInfo, i => i.Key == "Database").Value);
        }

        #endregion

        #region Ask the ERP for its dimensions and jobs

        [Fact]
        public void DimensionsRequestIsAnsweredWithDimensions()
        {
            // The library serializes the request and the plain formatter reads it. A
            // MaximumRecords of 1 makes Take keep only AREA, so exactly one dimension is expected
            // back.
            var request = FromBase64<GetDimensionsBundle>(GetDimensionsBundle.Serialize(new GetDimensionsBundle { MaximumRecords = 1 }));
            var dimensions = new[] { "AREA", "REGION" }.Take(request.MaximumRecords).Select(code => new DimensionEntry
            {
                DimensionCode = code,
                DimensionValues = new List<DimensionValueEntry> { new DimensionValueEntry { DimensionValue = "N", DimensionName = "North" } }
            });
            // Here the direction is reversed: the answer is written with the plain formatter and
            // read by the library.
            var answer = ToBase64(new GetDimensionsResultBundle { Dimensions = dimensions.ToList(), ResultLogs = new List<LogEntry>() });

            var read = GetDimensionsResultBundle.Deserialize(answer);

            var dimension = Assert.Single(read.Dimensions);
            Assert.Equal("AREA", dimension.DimensionCode);
            Assert.Equal("North", Assert.Single(dimension.DimensionValues).DimensionName);
            // Empty ResultLogs must come back as an empty list, not as null.
            Assert.Empty(read.ResultLogs);
        }

        [Fact]
        public void JobsRequestIsAnsweredWithJobsAndTasks()
        {
            // MaximumRecords is carried in the request but not applied in this test. Only
            // IncludeTasks decides below whether tasks are attached.
            var request = FromBase64<GetJobsBundle>(GetJobsBundle.Serialize(new GetJobsBundle { MaximumRecords = -1, IncludeTasks = true }));
            var job = new JobEntry { JobNumber = "XJOB-1", JobDescription = "Fit-out" };
            if (request.IncludeTasks)
                job.Tasks = new List<TaskEntry> { new TaskEntry { TaskNumber = "T1", TaskDescription = "Wiring" } };

            // The jobs answer is written with the plain formatter and read by
            // GetJobsResultBundle.Deserialize.
            var read = GetJobsResultBundle.Deserialize(ToBase64(new GetJobsResultBundle { Jobs = new List<JobEntry> { job } }));

            var readJob = Assert.Single(read.Jobs);
            Assert.Equal("XJOB-1", readJob.JobNumber);
            // The task exists only because IncludeTasks read back as true, so this checks both the
            // request flag and the nested task list.
            Assert.Equal("T1", Assert.Single(readJob.Tasks).TaskNumber);
        }

        #endregion

        #region Classify filters, job line types and payment methods

        [Fact]
        public void FiltersLineTypesAndPaymentMethodsAreClassified()
        {
            // Each check here has a refused counterpart in the next test.
            Assert.True(FilterNameHelper.IsReimbursable(ExpensesExportSystemFilterNames.VehicleMileageReimbursable));
            Assert.True(JobLineTypes.IsValid("Both Budget and Billable"));
            string name;
            // For a known id, TryGetTypeName gives the display name.
            Assert.True(PaymentMethodErpExportTypes.TryGetTypeName(PaymentMethodErpExportTypes.NavBankAccount, out name));
            Assert.Equal("NAV Bank Account", name);
        }

        [Fact]
        public void OtherFiltersInvalidLineTypesAndUnknownPaymentMethodsAreRefused()
        {
            Assert.False(FilterNameHelper.IsReimbursable(ExpensesExportSystemFilterNames.StandardNonReimbursable));
            Assert.False(JobLineTypes.IsValid("SCHEDULED"));
            string name;
            // The test takes 5 as an id that PaymentMethodErpExportTypes does not know.
            Assert.False(PaymentMethodErpExportTypes.TryGetTypeName(5, out name));
            // A failed look-up leaves the out name empty rather than null.
            Assert.Equal(string.Empty, name);
        }

        #endregion

        #region Tell the integration assembly's version

        [Fact]
        public void IntegrationInfoTellsTheIntegrationAssemblyVersion()
        {
            // The Version string must parse to the version of the assembly that defines
            // ExpensesExportBundle.
            Assert.Equal(typeof(ExpensesExportBundle).Assembly.GetName().Version, Version.Parse(new IntegrationInfo().Version));
        }

        #endregion
    }
}
