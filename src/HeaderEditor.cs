/*
 * Nested HeaderSpec struct pairs a header string with either a ValueConverter array or a
 * HeaderStyle.
 */
using System.Windows.Forms;

partial class HeaderEditor : UserControl
{
	public partial struct HeaderSpec
	{
		public enum HeaderStyle : byte
		{
			sample_strings,
			sample_numbers,
			sample_dates,
			db_columns,
			db_objects
		}
		public HeaderSpec(string Header, ValueConverter[] Converters)
		{
			// Specs built from converters get sample_strings as their style, while the other
			// constructor leaves Converters null.
			this.type = HeaderStyle.sample_strings;
			this.Header = Header;
			this.Converters = Converters;
		}
		public HeaderSpec(string Header, HeaderStyle type)
		{
			this.type = type;
			this.Header = Header;
			this.Converters = null;
		}
	}
}
