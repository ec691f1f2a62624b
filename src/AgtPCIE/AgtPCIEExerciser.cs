using System;
using System.Runtime.InteropServices;

namespace AgtPCIE
{
	/// <summary>
	/// Coclass interface of the exerciser: the default interface IPortController with the events of
	/// IPcieExerciser. The session hands it out by the name "AgtPCIEExerciser".
	/// </summary>
	[ComImport]
	[Guid("DE145948-2FB7-4189-80C3-7D5EEC7C5D7A")]
	[CoClass(typeof(PcieExerciser))]
	public interface AgtPCIEExerciser : IPortController, IPcieExerciser
	{
	}
}
