using System.Collections;
using System.Drawing;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	/// <summary>
	/// The set-up every Transition starts from: its controls, empty condition and action lists,
	/// the row spacing, and condition rows shown (ELSE hides them with ShowConditionTerm(false)).
	/// </summary>
	public partial class Transition
	{
		public Transition()
		{
			InitializeComponent();
			_conditionList = new ArrayList();
			_actionList = new ArrayList();
			_inset = new Point(8, 4);
			conditionTermsVisible = true;
		}
	}
}
