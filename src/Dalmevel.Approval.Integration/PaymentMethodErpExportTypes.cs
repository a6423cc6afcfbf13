/*
 * Gives each payment method ERP export type an integer code and a display name. The int constants
 * hold the codes, the properties return the same numbers, and TryGetTypeName turns a code back
 * into its name.
 */
namespace Dalmevel.Approval.Integration
{
    /// <summary>
    /// Implements a class to set the available payment method erp export types.
    /// The class defines static constants to avoid using string types as it provides a
    /// defined way to set and use the available types.
    /// </summary>
    public static class PaymentMethodErpExportTypes
    {
        /// <summary>
        /// Codes run from 0 to 4 with no gaps. A new type needs its own constant, a name, and a
        /// case in TryGetTypeName, or looking up its name returns false.
        /// </summary>
        public const int CUSTOM = 0;
        public const int NAV_VENDOR_PURCHASE_INVOICE = 1;
        public const int NAV_VENDOR_JOURNAL = 2;
        public const int NAV_GL_ACCOUNT = 3;
        public const int NAV_BANK_ACCOUNT = 4;

        /// <summary>
        /// TryGetTypeName returns each name for the code with the same prefix, so code 3 gives "NAV
        /// G/L Account".
        /// </summary>
        public const string CUSTOM_NAME = "Custom";
        public const string NAV_VENDOR_PURCHASE_INVOICE_NAME = "NAV Vendor Purchase Invoice";
        public const string NAV_VENDOR_JOURNAL_NAME = "NAV Vendor Journal";
        public const string NAV_GL_ACCOUNT_NAME = "NAV G/L Account";
        public const string NAV_BANK_ACCOUNT_NAME = "NAV Bank Account";

        public static int Custom
        {
            get { return CUSTOM; }
        }

        public static int NavVendorPurchaseInvoice
        {
            get { return NAV_VENDOR_PURCHASE_INVOICE; }
        }

        public static int NavVendorJournal
        {
            get { return NAV_VENDOR_JOURNAL; }
        }

        public static int NavGLAccount
        {
            get { return NAV_GL_ACCOUNT; }
        }

        public static int NavBankAccount
        {
            get { return NAV_BANK_ACCOUNT; }
        }

        /// <summary>
        /// Codes 0 to 4 return true with their display name. Any other code, such as 5 or -1,
        /// returns false with an empty name, so name is set on every path.
        /// </summary>
        public static bool TryGetTypeName(int value, out string name)
        {
            // Case labels must be compile-time constants, so the switch uses the const fields, not
            // the properties.
            switch (value)
            {
                case CUSTOM:
                    name = CUSTOM_NAME;
                    break;
                case NAV_VENDOR_PURCHASE_INVOICE:
                    name = NAV_VENDOR_PURCHASE_INVOICE_NAME;
                    break;
                case NAV_VENDOR_JOURNAL:
                    name = NAV_VENDOR_JOURNAL_NAME;
                    break;
                case NAV_GL_ACCOUNT:
                    name = NAV_GL_ACCOUNT_NAME;
                    break;
                case NAV_BANK_ACCOUNT:
                    name = NAV_BANK_ACCOUNT_NAME;
                    break;
                default:
                    name = string.Empty;
                    return false;
            }
            return true;
        }
    }
}
