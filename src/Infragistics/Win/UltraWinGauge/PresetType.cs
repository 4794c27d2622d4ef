using System;

namespace Infragistics.Win.UltraWinGauge
{
	/// <summary>
    /// Identifies some pre-defined collection of properties that can be used while saving or loading
    /// or visualizing an object to the user.
	/// </summary>
    [Flags]
    public enum PresetType
    {
		/// <summary>
		/// Indicates the preset classification that pertains to the visuals.
		/// </summary>
		Appearance = 0x1,

		/// <summary>
		/// Indicates the preset classification that pertains to the interaction with the user.
		/// </summary>
		Behavior = 0x2,

		/// <summary>
		/// Indicates the preset classification that pertains to both appearance and behavior.
		/// </summary>
		All = -1,
    }
}
