using System;
using System.Runtime.InteropServices;

namespace TaldeTec
{
	/// <summary>
	/// Coclass interface of the host manager (ProgID "Agt.AgtHostManager"), default interface
	/// IHostFileBrowser.
	/// </summary>
	[ComImport]
	[Guid("7C74909E-E3E5-11D3-8E75-0060B0FC8312")]
	[CoClass(typeof(HostFileBrowser))]
	public interface AgtHostManager : IHostFileBrowser
	{
	}
}
