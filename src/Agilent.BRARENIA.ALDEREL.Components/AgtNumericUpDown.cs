/*
 * Extends NumericUpDown by reading Value as focus leaves, before the base leave handling.
 */
using System;
using System.Windows.Forms;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	public class AgtNumericUpDown : NumericUpDown
	{
		protected override void OnLeave(EventArgs e)
		{
			decimal value = this.Value;
			base.OnLeave(e);
		}
	}
}
