using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dalmevel.Approval.Integration
{
	/// <summary>
	/// Object used by the GetDimensions() functionality in the Expenses Application
	/// </summary>
	[Serializable]
	public class GetDimensionsResultBundle
	{
		/// <summary>
		/// Assigned collections must have a serializable runtime type.
		/// </summary>
		public IEnumerable<LogEntry> ResultLogs { get; set; }
		public IEnumerable<DimensionEntry> Dimensions { get; set; }

		/// <summary>
		/// Converts a binary string into a GetDimensionsResultBundle instance
		/// </summary>
		/// <param name="Xml"></param>
		/// <returns></returns>
		public static GetDimensionsResultBundle Deserialize(string Xml)
		{
			// Stays null when the stream is not valid serialized data. Only SerializationException
			// is caught: non-Base64 text throws FormatException and a null string throws
			// ArgumentNullException.
			GetDimensionsResultBundle _results = null;
			Stream _stream = null;

			try {
				BinaryFormatter _formatter = new BinaryFormatter();
				_stream = new MemoryStream(System.Convert.FromBase64String(Xml));
				_results = (GetDimensionsResultBundle) _formatter.Deserialize(_stream);
			}
			catch (SerializationException) {
			}
			finally {
				if (_stream != null)
					_stream.Close();
			}

			return _results;
		}
	}
}
