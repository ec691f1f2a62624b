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
		private DefaultPatternTerms.PatternTermStorage preset = null;

		public event EventHandler DirectionChanged;

		/// <summary>
		/// A pattern term of the user's, listed under "Patterns".
		/// </summary>
		public PatternTerm()
		{
		}

		/// <summary>
		/// A predefined pattern term made from a preset: listed under the preset's group, shown
		/// but not edited (the user copies it to edit), never removed.
		/// </summary>
		public PatternTerm(DefaultPatternTerms.PatternTermStorage preset)
		{
			this.preset = preset;
			TermName = preset.Description;
			Editable = false;
			ResetToPreset();
		}

		public override string Group
		{
			get
			{
				return (preset != null) ? preset.Group : "Patterns";
			}
		}

		public override bool Removable
		{
			get
			{
				return preset == null;
			}
		}

		/// <summary>
		/// A predefined term gets its preset's pattern back (as after Clear()).
		/// </summary>
		internal void ResetToPreset()
		{
			if (preset == null) return;
			Data = preset.Data;
			LaneZeroPattern = preset.LaneZeroPattern;
			DynamicPatternSource = null;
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

		/// <summary>
		/// A predefined term is written only where it differs from its preset (e.g. its
		/// direction was changed in a condition row).
		/// </summary>
		public override string ToStringRepresentation()
		{
			if (preset != null && data == preset.Data && laneZeroPattern == preset.LaneZeroPattern && dynamicPatternSource == null)
				return "";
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
