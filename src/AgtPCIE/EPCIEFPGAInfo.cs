namespace AgtPCIE
{
	/// <summary>
	/// FPGA information read through FPGAInfoGet.
	/// </summary>
	public enum EPCIEFPGAInfo
	{
		PCIE_FPGA_INFO_TYPE = 0,
		PCIE_FPGA_INFO_VERSION_NUM = 1,
	}
}
