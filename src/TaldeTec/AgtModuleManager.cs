using System;
using System.Runtime.InteropServices;

namespace TaldeTec
{
	/// <summary>
	/// Coclass interface of the module manager (ProgID "Agt.AgtModuleManager"), default interface
	/// IModuleManager.
	/// </summary>
	[ComImport]
	[Guid("994DAC71-48E9-11D2-8ADF-0060B067A57C")]
	public interface AgtModuleManager : IModuleManager
	{
	}
}
