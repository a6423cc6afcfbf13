/*
 * Runs one round trip through the approval integration library inside a single process. It builds
 * an export bundle with two expenses and serializes it to a string, then deserializes that string
 * as the receiving integration would and prints each expense with its properties. Finally it
 * builds, serializes and reads back a result bundle that carries the same export id. Only the two
 * strings pass between the two sides.
 */
using System;
using Dalmevel.Approval.Integration;

namespace Dalmevel.Approval.Integration.Example
{
    /// <summary>
    /// Plays both callers of the library once: the Expenses application exports a batch of expenses,
    /// the ERP export integration reads it and answers with a result bundle.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The Expenses application's side.
            var bundle = new ExpensesExportBundle { ExpensesExportId = Guid.NewGuid(), ExportFilterName = ExpensesExportSystemFilterNames.StandardReimbursable };
            // Each expense's properties are passed out of their Order sequence (2 then 1, and 3,
            // 1, 2), so the printed list shows how OrderedExportedProperties presents them.
            bundle.ExpenseExportDataList.Add(Expense("EXP-1001", 42.50m, PaymentMethodErpExportTypes.NavVendorJournal,
                Property("Project", "JOB", "P-200", CustomPropertyExportTypes.NavJob, 2),
                Property("Department", "DEPT", "Sales", CustomPropertyExportTypes.NavDimension, 1)));
            bundle.ExpenseExportDataList.Add(Expense("EXP-1002", 18.00m, PaymentMethodErpExportTypes.NavBankAccount,
                Property("Task", "TASK", "T-3", CustomPropertyExportTypes.NavJobTask, 3),
                Property("Department", "DEPT", "Support", CustomPropertyExportTypes.NavDimension, 1),
                Property("Project", "JOB", "P-310", CustomPropertyExportTypes.NavJob, 2)));
            string exportString = ExpensesExportBundle.Serialize(bundle);

            // The integration's side.
            ExpensesExportBundle received = ExpensesExportBundle.Deserialize(exportString);
            // Prints the filter name next to whether FilterNameHelper treats that name as
            // reimbursable.
            Console.WriteLine("Filter {0}, reimbursable: {1}", received.ExportFilterName, FilterNameHelper.IsReimbursable(received.ExportFilterName));
            foreach (ExpenseExportData expense in received.ExpenseExportDataList)
            {
                string paymentMethod;
                // Looks up a display name for the numeric payment method export type and writes it
                // into paymentMethod for the line below.
                PaymentMethodErpExportTypes.TryGetTypeName(expense.ExpensePaymentMethodExportType, out paymentMethod);
                Console.WriteLine("{0}  {1:0.00}  {2}", expense.ExpenseNumber, expense.ExpenseAmount, paymentMethod);
                foreach (OrderedExportedProperty property in expense.ExpensePropertiesV2.OrderedExportedProperties)
                    Console.WriteLine("  {0}. {1} ({2}) = {3}", property.Order, property.Name, property.ExportCode, property.Value);
            }
            // ExpensesExportId is copied from the received bundle so the Expenses application can
            // pair this result with the export it sent.
            var result = new ExpensesExportResultBundle
            {
                ExpensesExportId = received.ExpensesExportId,
                ExportResultCode = ExpensesExportResultCodes.Success,
                ExportResultMessage = string.Format("{0} expenses exported by integration {1}", received.ExpenseExportDataList.Count, new IntegrationInfo().Version)
            };
            string resultString = ExpensesExportResultBundle.Serialize(result);

            // The Expenses application reads the answer.
            ExpensesExportResultBundle answer = ExpensesExportResultBundle.Deserialize(resultString);
            Console.WriteLine("Result {0}: {1}", answer.ExportResultCode, answer.ExportResultMessage);
        }

        /// <summary>
        /// Adds the properties to ExpensePropertiesV2 in argument order; passing none yields an
        /// expense with no properties.
        /// </summary>
        static ExpenseExportData Expense(string number, decimal amount, int paymentMethodExportType, params OrderedExportedProperty[] properties)
        {
            var expense = new ExpenseExportData { ExpenseNumber = number, ExpenseAmount = amount, ExpensePaymentMethodExportType = paymentMethodExportType };
            foreach (OrderedExportedProperty property in properties)
                expense.ExpensePropertiesV2.Add(property);
            return expense;
        }

        /// <summary>
        /// Sets the five property fields in one call, with order given as a plain integer.
        /// </summary>
        static OrderedExportedProperty Property(string name, string exportCode, string value, int exportType, int order)
        {
            return new OrderedExportedProperty { Name = name, ExportCode = exportCode, Value = value, ExportType = exportType, Order = order };
        }
    }
}
