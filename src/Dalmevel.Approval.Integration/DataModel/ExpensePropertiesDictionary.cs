using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalmevel.Approval.Integration.DataModel
{
    /// <summary>
    /// Data structure that is organised as a Dictionary of Vehicle Properties, allowing key based lookup of properties.
    /// </summary>
    [Serializable]
	[Obsolete]
    public class ExpensePropertiesDictionary : Dictionary<string, string>
    {
        
        /// <summary>
        /// Create an Expense instance with the default set of properties and values
        /// </summary>
        public ExpensePropertiesDictionary() 
            : base()
        {
		}

		/// <summary>
		/// Dictionary&lt;string,string&gt; implements ISerializable, so deserialization calls this
		/// constructor; without it, reading a stored instance of this type fails.
		/// </summary>
		protected ExpensePropertiesDictionary(SerializationInfo info, StreamingContext context) 
            : base(info, context) 
        {
        }

    }
}
