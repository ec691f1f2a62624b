/*
 * Lists three range choices: All, Displayed and Range.
 */
using System;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public enum RangeSelection { All, Displayed, Range };
}
