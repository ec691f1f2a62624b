using System;
using System.Runtime.InteropServices;

namespace AgtPCIE
{
	/// <summary>
	/// Coclass interface of the port control object (software packages, FPGA, module and probe
	/// board queries). The session hands it out by the name "AgtPCIEControl".
	/// </summary>
	[ComImport]
	[Guid("371B9037-599B-4614-B2BE-BDBFB3863BF4")]
	[CoClass(typeof(ExerciserPortAccess))]
	public interface AgtPCIEControl : IExerciserPortAccess
	{
	}
}
