namespace AgtPCIE
{
	/// <summary>
	/// Module information read through ModuleInfoGet.
	/// </summary>
	public enum EPCIEModuleInfo
	{
		PCIE_MODULE_INFO_MAXIMUM_LINKWIDTH_SUPPORTED = 0,
	}
}
