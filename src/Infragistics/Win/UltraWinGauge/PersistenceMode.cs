using System;

namespace Infragistics.Win.UltraWinGauge
{
	/// <summary>
	///	This enum describes how an item is persisted.
	/// </summary>
	public enum PersistenceMode
	{
		/// <summary>
		/// Indicates that the item should be serialized as an attribute of the containing tag.
		/// </summary>
		Attribute,

		/// <summary>
		/// Indicates that the item should be serialized as a nested tag within the containing tag.
		/// </summary>
		InnerProperty
	};
}
