using System;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Components
{
	/// <summary>
	/// static class for times measurement
	/// </summary>
	public class PerformanceProfiling
	{
		/// <summary>
		/// Holds one shared sorted list of measurements; every instance uses the same static data.
		/// </summary>
		public PerformanceProfiling()
		{
		}

		/// <summary>
		/// Based class for profiling, not the measurement period - only the counter and execution time spent
		/// </summary>
		private class ProfilingData
		{
			/// <summary>
			/// How many times the measured section has been run.
			/// </summary>
			public long Counter;
			public TimeSpan TotalTime;
			/// <summary>
			/// Together with Active, marks a running measurement until it is stopped.
			/// </summary>
			public DateTime LastStartTime;
			public bool Active;
		}

		/// <summary>
		/// sorted list of all measurements
		/// </summary>
		private static SortedList perfData=new SortedList();
	}
}
