using System.Windows.Forms;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// arrow direction of a picture button
	/// </summary>
	public enum PictureButton_ArrowDirection
	{
		/// <summary>
		/// Only lists the four possible arrow directions.
		/// </summary>
		Up, Down, Left, Right
	};
}
