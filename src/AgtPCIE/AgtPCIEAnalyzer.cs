using System;
using System.Runtime.InteropServices;

namespace AgtPCIE
{
	/// <summary>
	/// Coclass interface of the analyzer: the default interface IPacketCapture with the events of
	/// IAnalyzer. The session hands it out by the name "AgtPCIEAnalyzer".
	/// </summary>
	[ComImport]
	[Guid("F374AA89-2DB8-4C13-9EBE-6F13A6EFB246")]
	[CoClass(typeof(PacketAnalyzer))]
	public interface AgtPCIEAnalyzer : IPacketCapture, IAnalyzer
	{
	}
}
