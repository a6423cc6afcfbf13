using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Dalmevel.Abstraction.TestMarkup;

namespace Dalmevel.Approval.Integration
{	
	/// <summary>
	/// Object used by the GetDimensions() functionality in the Expenses Application.
	/// </summary>
	[Serializable]
	[DataBuildable]
	public class GetDimensionsBundle
	{
		/// <summary>
		/// Dimension entries found in the ERP will be constrained to a subset that does not exceed the specified number
		/// of records. If this is 0, no dimensions will be returned. If this value is less than 0, there will be no constraint
		/// on the number of dimension entries found in the ERP. Otherwise dimension entries will be constrained 
		/// to a subset no larger than the specified MaxRecords.
		/// </summary>
		public int MaximumRecords { get; set; }

		/// <summary>
		/// Converts a GetDimensionsBundle instance into a binary string
		/// </summary>
		/// <param name="getDimensionsBundle"></param>
		/// <returns></returns>
		public static string Serialize(GetDimensionsBundle getDimensionsBundle)
		{
			// Checked before the try block so a null argument reaches the caller as an exception
			// instead of becoming an empty result.
			if (getDimensionsBundle == null) {
				throw new ArgumentNullException ("getDimensionsBundle");
			}
			// Stays empty if serialization fails, so callers receive an empty string rather than
			// an exception.
			string _serializedResult = "";
			Stream _stream = null;

			try {
				BinaryFormatter _formatter = new BinaryFormatter();
				_stream = new MemoryStream();
				_formatter.Serialize(_stream, getDimensionsBundle);
				_serializedResult = System.Convert.ToBase64String(((MemoryStream)_stream).ToArray());
			}
			catch (Exception error) {
				// Only the message is kept, and each failure overwrites the same temp file.
				File.WriteAllText(Path.Combine(Path.GetTempPath(), "Dalmevel.Approval.Integration.log"), error.Message);
			}
			finally {
				if (_stream != null)
					_stream.Close();
			}

			return _serializedResult;
		}
	}
}
