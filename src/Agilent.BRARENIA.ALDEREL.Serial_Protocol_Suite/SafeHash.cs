using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Specilized version of HashTable where key is always casted to string and can be thus casted back to int
	/// The hashtable also stores a default object for keys that were not used when this hastable was constructed. This way invalid
	/// keys dont cause an exceptions.
	/// </summary>
	public class SafeHash : Hashtable
	{
		private object DefaultObject;

		public SafeHash(object defaultObject)
		{
			this.DefaultObject = defaultObject;
		}

		/// <summary>
		/// Keys are stored by their ToString text, so 5 and "5" hit the same entry; a null key
		/// throws on ToString.
		/// </summary>
		public override object this[object key]
		{
			get
			{
				object value = base[key.ToString()];
				// A missing key and a key stored with null both return the default object.
				if(value == null)
					return this.DefaultObject;
				else
					return value;
			}
			set
			{
				base[key.ToString()] = value;
			}
		}
	}
}
