using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Infragistics.UltraGauge.Resources
{
	/// <summary>
	/// An interface implemented by the UltraGauge component
	/// </summary>
	public interface IGaugeComponent
	{
		/// <summary>
		/// Rebuilds any invalidated components and refreshes the control.
		/// </summary>
		void Invalidate();

		/// <summary>
		/// Returns ISite
		/// </summary>
		ISite Site { get;}

		/// <summary>
		/// Returns Bounds
		/// </summary>
		Rectangle Bounds{ get;}

		/// <summary>
		/// Returns the version of this control for serialization
		/// </summary>
		string Version{get;}

		/// <summary>
		/// Returns SmoothingMode
		/// </summary>
		SmoothingMode SmoothingMode { get; }

		/// <summary>
		/// Returns TextRenderingHint
		/// </summary>
		System.Drawing.Text.TextRenderingHint TextRenderingHint { get;}

		/// <summary>
		/// Returns Effects
		/// </summary>
		GaugeEffectCollection Effects { get; }

		/// <summary>
		/// Returns Gauges
		/// </summary>
		GaugeCollection Gauges { get;}

		/// <summary>
		/// Returns the Annotations for the gauge
		/// </summary>
		GaugeAnnotationCollection Annotations { get; }

		/// <summary>
		/// Method that must be called when a component on the control is about to be rendered.
		/// </summary>
		/// <param name="e">The event args</param>
		void OnRenderLabel(RenderLabelEventArgs e);

		/// <summary>
		/// Returns whether or not the control is in design mode
		/// </summary>
		bool DesignMode { get; }

		/// <summary>
		/// Method that must be called when the value of a marker has changed.
		/// </summary>
		/// <param name="e">The event args</param>
		void OnMarkerValueChanged(MarkerEventArgs e);
	}
}
