using System.Xml;

namespace Infragistics.Win.UltraWinGauge
{ 
	/// <summary>
	/// Interface for the object that supports a customized appearance
	/// </summary>
	public interface ISupportPresetSerialization
	{
		/// <summary>
		/// Gets document containing an element for each property/member that 
		/// has been excluded from the serialized options.
		/// </summary>
		System.Xml.XmlDocument FilterDocument { get; }
	}
}
