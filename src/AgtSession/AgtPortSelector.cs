using System;
using System.Runtime.InteropServices;

namespace AgtSession
{
	/// <summary>
	/// Coclass interface of the port selector: the default interface IAgtPortSelector with the
	/// events of IPortSelectorEvents. The session hands it out by the name "AgtPortSelector".
	/// </summary>
	[ComImport]
	[Guid("EE58B3CA-57DE-11D2-8AE3-0060B067A57C")]
	[CoClass(typeof(ModulePortSelector))]
	public interface AgtPortSelector : IAgtPortSelector, IPortSelectorEvents
	{
	}
}
