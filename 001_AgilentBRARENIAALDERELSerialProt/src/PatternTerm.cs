using System;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// Condition met by a packet that matches a pattern. Data holds the pattern as a pattern-term
	/// string of ProtocolWrapper: "BIN:" direction "," then one character per bit (0, 1, or 2 for
	/// don't care); the direction (0 upstream, 1 downstream, 2 any) lives in Data.
	/// </summary>
	public class PatternTerm : ConditionTerm
	{
		private string data = "BIN:2,";
		private bool laneZeroPattern = false;
		private ConditionTerm dynamicPatternSource = null;

		public event EventHandler DirectionChanged;

		public PatternTerm()
		{
		}

		public override string Group
		{
			get
			{
				return "Patterns";
			}
		}

		public override bool Removable
		{
			get
			{
				return true;
			}
		}

		public string Data
		{
			get
			{
				return data;
			}
			set
			{
				if (data == value) return;
				ProtocolInterface.Direction oldDirection = Direction;
				data = value;
				if (Direction != oldDirection && DirectionChanged != null)
					DirectionChanged(this, EventArgs.Empty);
				OnContentChanged();
			}
		}

		public bool LaneZeroPattern
		{
			get
			{
				return laneZeroPattern;
			}
			set
			{
				if (laneZeroPattern == value) return;
				laneZeroPattern = value;
				OnContentChanged();
			}
		}

		/// <summary>
		/// The pattern term whose captured packet becomes this term's pattern (dynamic pattern
		/// target); null for a fixed pattern.
		/// </summary>
		public ConditionTerm DynamicPatternSource
		{
			get
			{
				return dynamicPatternSource;
			}
			set
			{
				if (dynamicPatternSource == value) return;
				dynamicPatternSource = value;
				OnContentChanged();
			}
		}

		public ProtocolInterface.Direction Direction
		{
			get
			{
				int colon = data.IndexOf(':');
				int comma = data.IndexOf(',');
				int dir;
				if (colon < 0 || comma < colon || !int.TryParse(data.Substring(colon + 1, comma - colon - 1), out dir))
					return ProtocolInterface.Direction.DIR_BOTH;
				return (ProtocolInterface.Direction)dir;
			}
			set
			{
				int colon = data.IndexOf(':');
				int comma = data.IndexOf(',');
				if (colon < 0 || comma < colon)
					Data = "BIN:" + (int)value + ",";
				else
					Data = data.Substring(0, colon + 1) + (int)value + data.Substring(comma);
			}
		}

		public override string ToStringRepresentation()
		{
			string text = "PatternTerm \"" + TermName + "\" { ";
			if (dynamicPatternSource != null)
				text += "DynamicPatternSource = \"" + dynamicPatternSource.TermName + "\" ";
			if (laneZeroPattern)
				text += "Lane0Pattern ";
			return text + "\"" + data + "\"; }\r\n";
		}

		public static string CreateStringFromProtocolWrapper(ProtocolWrapper wrapper)
		{
			return wrapper.ExportPatternTerm(0);
		}

		/// <summary>
		/// A wrapper holding the pattern as its only packet, or null when the string is no
		/// pattern term.
		/// </summary>
		public static ProtocolWrapper CreateProtocolWrapperFromString(string patternTerm)
		{
			try
			{
				ProtocolWrapper wrapper = new ProtocolWrapper();
				wrapper.ImportPatternTerm(0, patternTerm);
				return wrapper;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
