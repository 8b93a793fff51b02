/*
 * Maps an indicator to its XML tag name for a given report. Each getter builds a related tag name
 * by appending a fixed suffix to XmltagName.
 */
namespace COPOSWeb.Repository
{
	public partial class M3InitiativeIndicatorExport
	{

		public int IndicatorId { get; set; }

		public int ReportId { get; set; }

		public string XmltagName { get; set; }

		public string CheckTagName { get; set; }

		public virtual M3InitiativeIndicator Indicator { get; set; }

		public virtual Report Report { get; set; }

		/// <summary>
		/// With XmltagName "Foo" this returns "FooAccuracy". A null XmltagName leaves just the
		/// suffix, since string concatenation treats null as empty.
		/// </summary>
		public string GetAccuracyTag()
		{
			return XmltagName + "Accuracy";
		}

		public string GetBaselineTag()
		{
			return XmltagName + "Baseline";
		}

		public string GetExpectedChangeTag()
		{
			return XmltagName + "ExpectChng";
		}

		public string GetActualChangeTag()
		{
			return XmltagName + "ActualChng";
		}

		public string GetTargetTag()
		{
			return XmltagName + "Target";
		}

		public string GetResultsTag()
		{
			return XmltagName + "Results";
		}

		public string GetNameTag()
		{
			return XmltagName + "Name";
		}
	}
}
