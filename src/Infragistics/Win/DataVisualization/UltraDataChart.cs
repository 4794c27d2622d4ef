using System;
using System.ComponentModel;
using System.Linq;
using Infragistics;
using Infragistics.Portable.Charts.VisualData;
using controls = Infragistics.Controls.Charts;

namespace Infragistics.Win.DataVisualization
{
    [System.ComponentModel.Designer("Infragistics.Win.DataVisualization.DataChart.Design.UltraDataChartDesigner, Infragistics.Win.v14.2.Design, Version=14.2.20142.2092, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.ComponentModel.Design.IDesigner))]
    [System.ComponentModel.DefaultProperty("Series")]
    [System.ComponentModel.LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("UltraDataChart")]
    [System.ComponentModel.ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(UltraDataChart), "ToolboxBitmaps.CLR4.UltraDataChart.png")]
    public class UltraDataChart : SeriesViewer, IUltraLicensedComponent
    {
        /// <summary>
        /// For internal use only.
        /// </summary>
        internal controls.XamDataChart Implementation { get { return this._XamDataChartImplementation; } }

        private controls.XamDataChart _XamDataChartImplementation;

        /// <summary>
        /// Initializes a new instance of an UltraDataChart object using the default ItemsSource parameter.
        /// </summary>
        /// <ig:methodGroup>Constructor</ig:methodGroup>
        public UltraDataChart()
            : this(new controls.XamDataChart())
        {
        }

        /// <summary>
        /// Initializes a new instance of an UltraDataChart object using the default ItemsSource parameter.
        /// </summary>
        /// <param name="UltraDataChartImpl"></param>
        /// <ig:methodGroup>Constructor</ig:methodGroup>
        internal UltraDataChart(controls.XamDataChart UltraDataChartImpl)
            : base(UltraDataChartImpl)
        {
            // LicenseManager.Validate throws when no valid license is found, so a control without
            // one is never constructed past this point; the returned license is kept for the
            // IUltraLicensedComponent.License getter.
            license = (UltraLicense)System.ComponentModel.LicenseManager.Validate(typeof(UltraDataChart), this);

            // The field must be assigned before OnCreateUltraDataChart runs, because that method
            // and every wrapped property reach the engine through Implementation.
            this._XamDataChartImplementation = UltraDataChartImpl;
            // Setup is deferred to this call so that it runs only after the base class has been
            // built around the same engine instance.
            this.OnCreateUltraDataChart();
        }

        /// <summary>
        /// Resets all serialized properties to their default values.
        /// </summary>
        /// <ig:methodGroup>Methods</ig:methodGroup>
        public void Reset()
        {
            // Each Reset call writes the same default that the matching ShouldSerialize method
            // treats as "not serialized", so a reset chart persists none of these properties.
            this.ResetIsSquare();
            this.ResetWindowScaleHorizontal();
            this.ResetWindowScaleVertical();
            this.ResetHorizontalZoomable();
            this.ResetVerticalZoomable();
            this.ResetGridMode();
            this.ResetAlignsGridLinesToPixels();
            this.ResetDefaultAxisStroke();
            this.ResetDefaultAxisMajorStroke();
            this.ResetDefaultAxisMinorStroke();
            // Collections go last: axes are cleared and the four palettes are restored from fresh
            // copies of the engine defaults.
            this.ResetInternal();
        }

        #region XamDataChart Wrap-ups

		/// <summary>
		/// Gets or sets whether the UltraDataChart should preserve an equal ratio of the <see cref="WindowScaleHorizontal" /> property and <see cref="WindowScaleVertical" /> property.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("UltraDataChart_IsSquare_Property")]
		public bool IsSquare
		{
			get
			{
				return this._XamDataChartImplementation.IsSquare;
			}
			set
			{
				this._XamDataChartImplementation.IsSquare = value;
			}
		}

		/// <summary>
		/// Returns whether the IsSquare property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeIsSquare()
		{
			// Serialized only when true, because false is the default that ResetIsSquare writes.
			return this.IsSquare;
		}

		/// <summary>
		/// Resets the IsSquare property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetIsSquare()
		{
			this.IsSquare = false;
		}

		/// <summary>
		/// Gets or sets the horizontal scale for the chart window.
		/// </summary>
		[LocalizedDescription("UltraDataChart_WindowScaleHorizontal_Property")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(double.NaN)]
		public double WindowScaleHorizontal
		{
			get
			{
				return this._XamDataChartImplementation.WindowScaleHorizontal;
			}
			set
			{
				this._XamDataChartImplementation.WindowScaleHorizontal = value;
			}
		}

		/// <summary>
		/// Returns whether the WindowScaleHorizontal property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeWindowScaleHorizontal()
		{
			// NaN is the unset value, matching the DefaultValue attribute; any real number,
			// including zero, is serialized.
			return !double.IsNaN(this.WindowScaleHorizontal);
		}

		/// <summary>
		/// Resets the WindowScaleHorizontal property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetWindowScaleHorizontal()
		{
			// NaN marks the scale as not set; ActualWindowScaleHorizontal reports the value the
			// engine is actually using.
			this.WindowScaleHorizontal = double.NaN;
		}

		/// <summary>
		/// Gets or sets the vertical scale for the chart window.
		/// </summary>
		[LocalizedDescription("UltraDataChart_WindowScaleVertical_Property")]
		[LocalizedCategory("LC_Behavior")]
		[DefaultValue(double.NaN)]
		public double WindowScaleVertical
		{
			get
			{
				return this._XamDataChartImplementation.WindowScaleVertical;
			}
			set
			{
				this._XamDataChartImplementation.WindowScaleVertical = value;
			}
		}

		/// <summary>
		/// Returns whether the WindowScaleVertical property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeWindowScaleVertical()
		{
			// NaN is the unset value, as for WindowScaleHorizontal.
			return !double.IsNaN(this.WindowScaleVertical);
		}

		/// <summary>
		/// Resets the WindowScaleVertical property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetWindowScaleVertical()
		{
			this.WindowScaleVertical = double.NaN;
		}

		/// <summary>
		/// Gets the actual horizontal scale for the chart window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double ActualWindowScaleHorizontal
		{
			get
			{
				return this._XamDataChartImplementation.ActualWindowScaleHorizontal;
			}
		}

		/// <summary>
		/// Gets the actual vertical scale for the chart window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double ActualWindowScaleVertical
		{
			get
			{
				return this._XamDataChartImplementation.ActualWindowScaleVertical;
			}
		}

		/// <summary>
		/// Gets or sets whether the UltraDataChart may be zoomed horizontally using interactive gestures.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("UltraDataChart_HorizontalZoomable_Property")]
		public bool HorizontalZoomable
		{
			get
			{
				return this._XamDataChartImplementation.HorizontalZoomable;
			}
			set
			{
				this._XamDataChartImplementation.HorizontalZoomable = value;
			}
		}

		/// <summary>
		/// Returns whether the HorizontalZoomable property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeHorizontalZoomable()
		{
			// Serialized only when true, because false is the default that ResetHorizontalZoomable
			// writes.
			return this.HorizontalZoomable;
		}

		/// <summary>
		/// Resets the HorizontalZoomable property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetHorizontalZoomable()
		{
			this.HorizontalZoomable = false;
		}


		/// <summary>
		/// Gets or sets whether the UltraDataChart may be zoomed vertically using interactive gestures.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("UltraDataChart_VerticalZoomable_Property")]
		public bool VerticalZoomable
		{
			get
			{
				return this._XamDataChartImplementation.VerticalZoomable;
			}
			set
			{
				this._XamDataChartImplementation.VerticalZoomable = value;
			}
		}

		/// <summary>
		/// Returns whether the VerticalZoomable property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeVerticalZoomable()
		{
			// Serialized only when true, because false is the default that ResetVerticalZoomable
			// writes.
			return this.VerticalZoomable;
		}

		/// <summary>
		/// Resets the VerticalZoomable property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVerticalZoomable()
		{
			this.VerticalZoomable = false;
		}

		/// <summary>
		/// Gets or sets whether the Grid should be in front or behind of the Series..
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("UltraDataChart_GridMode_Property")]
		public GridMode GridMode
		{
			get
			{
				// The wrapper enum is cast straight to and from the engine enum, so both must keep
				// the same underlying values.
				return (GridMode)this._XamDataChartImplementation.GridMode;
			}
			set
			{
				this._XamDataChartImplementation.GridMode = (controls.GridMode)value;
			}
		}

		/// <summary>
		/// Returns whether the GridMode property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeGridMode()
		{
			// BehindSeries is the default, so only other grid modes are serialized.
			return this.GridMode != GridMode.BehindSeries;
		}

		/// <summary>
		/// Resets the GridMode property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetGridMode()
		{
			this.GridMode = GridMode.BehindSeries;
		}

		/// <summary>
		/// Gets or sets whether grid lines are aligned to the nearest pixel for crisper rendering.
		/// </summary>
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("UltraDataChart_AlignsGridLinesToPixels_Property")]
		public bool AlignsGridLinesToPixels
		{
			get
			{
				return this._XamDataChartImplementation.AlignsGridLinesToPixels;
			}
			set
			{
				this._XamDataChartImplementation.AlignsGridLinesToPixels = value;
			}
		}

		/// <summary>
		/// Returns whether the AlignsGridLinesToPixels property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeAlignsGridLinesToPixels()
		{
			// The default here is true, so the property is serialized only when it has been turned
			// off.
			return !this.AlignsGridLinesToPixels;
		}

		/// <summary>
		/// Resets the AlignsGridLinesToPixels property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAlignsGridLinesToPixels()
		{
			this.AlignsGridLinesToPixels = true;
		}

		/// <summary>
		/// Gets or sets the default axis stroke.
		/// </summary>
		[LocalizedDescription("UltraDataChart_DefaultAxisStroke_Property")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(Infragistics.Win.DataVisualization.Design.BrushConverter))]
		[Editor("Infragistics.Win.DataVisualization.Design.BrushEditor, Infragistics.Win.v14.2.Design, Version=14.2.20142.2092, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public Brush DefaultAxisStroke
		{
			get
			{
				return _DefaultAxisStroke;
			}
			set
			{
				// Reference comparison: assigning the same Brush instance again does not push a
				// new converted brush to the engine.
				if (value != _DefaultAxisStroke)
				{
					_DefaultAxisStroke = value;
					// The wrapper keeps the Win Brush it was given and passes the engine a
					// converted brush; null clears the engine value and is not converted.
					this.Implementation.DefaultAxisStroke = _DefaultAxisStroke == null ? null : Brush.ToBrush(_DefaultAxisStroke);
				}
			}
		}

		private Brush _DefaultAxisStroke;

		/// <summary>
		/// Returns whether the DefaultAxisStroke property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeDefaultAxisStroke()
		{
			// Null is the default, so any assigned brush is serialized.
			return this.DefaultAxisStroke != null;
		}

		/// <summary>
		/// Resets the DefaultAxisStroke property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDefaultAxisStroke()
		{
			this.DefaultAxisStroke = null;
		}

		/// <summary>
		/// Gets or sets the default axis major stroke.
		/// </summary>
		[LocalizedDescription("UltraDataChart_DefaultAxisMajorStroke_Property")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(Infragistics.Win.DataVisualization.Design.BrushConverter))]
		[Editor("Infragistics.Win.DataVisualization.Design.BrushEditor, Infragistics.Win.v14.2.Design, Version=14.2.20142.2092, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public Brush DefaultAxisMajorStroke
		{
			get
			{
				return _DefaultAxisMajorStroke;
			}
			set
			{
				// Same rule as DefaultAxisStroke: only a different instance is converted and
				// passed to the engine.
				if (value != _DefaultAxisMajorStroke)
				{
					_DefaultAxisMajorStroke = value;
					// Null clears the engine value; any other brush is converted first.
					this.Implementation.DefaultAxisMajorStroke = _DefaultAxisMajorStroke == null ? null : Brush.ToBrush(_DefaultAxisMajorStroke);
				}
			}
		}

		private Brush _DefaultAxisMajorStroke;

		/// <summary>
		/// Returns whether the DefaultAxisMajorStroke property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeDefaultAxisMajorStroke()
		{
			// Null is the default, so any assigned brush is serialized.
			return this.DefaultAxisMajorStroke != null;
		}

		/// <summary>
		/// Resets the DefaultAxisMajorStroke property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDefaultAxisMajorStroke()
		{
			this.DefaultAxisMajorStroke = null;
		}

		/// <summary>
		/// Gets or sets the default axis minor stroke.
		/// </summary>
		[LocalizedDescription("UltraDataChart_DefaultAxisMinorStroke_Property")]
		[LocalizedCategory("LC_Behavior")]
		[TypeConverter(typeof(Infragistics.Win.DataVisualization.Design.BrushConverter))]
		[Editor("Infragistics.Win.DataVisualization.Design.BrushEditor, Infragistics.Win.v14.2.Design, Version=14.2.20142.2092, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public Brush DefaultAxisMinorStroke
		{
			get
			{
				return _DefaultAxisMinorStroke;
			}
			set
			{
				// Same rule as DefaultAxisStroke: only a different instance is converted and
				// passed to the engine.
				if (value != _DefaultAxisMinorStroke)
				{
					_DefaultAxisMinorStroke = value;
					// Null clears the engine value; any other brush is converted first.
					this.Implementation.DefaultAxisMinorStroke = _DefaultAxisMinorStroke == null ? null : Brush.ToBrush(_DefaultAxisMinorStroke);
				}
			}
		}

		private Brush _DefaultAxisMinorStroke;

		/// <summary>
		/// Returns whether the DefaultAxisMinorStroke property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeDefaultAxisMinorStroke()
		{
			// Null is the default, so any assigned brush is serialized.
			return this.DefaultAxisMinorStroke != null;
		}

		/// <summary>
		/// Resets the DefaultAxisMinorStroke property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDefaultAxisMinorStroke()
		{
			this.DefaultAxisMinorStroke = null;
		}

		/// <summary>
		/// Exports the visual data that was last created for use in a Silverlight component.
		/// </summary>
		public Infragistics.Portable.Charts.VisualData.ChartVisualData ExportVisualData()
        {
            return this._XamDataChartImplementation.ExportVisualData();
        }

		public bool IsZoomingHorizontallyEnabled()
		{
			return this._XamDataChartImplementation.IsZoomingHorizontallyEnabled();
		}

		public bool IsZoomingVerticallyEnabled()
		{
			return this._XamDataChartImplementation.IsZoomingVerticallyEnabled();
		}

		public void StyleUpdated()
		{
			this._XamDataChartImplementation.StyleUpdated();
		}

		public bool ShouldAddAutoMargins()
		{
			return this._XamDataChartImplementation.ShouldAddAutoMargins();
		}
        
		public Brush GetMarkerBrushByIndex(int index)
		{
			// Each call wraps the engine brush for that index in a new Win Brush.
			return Brush.FromBrush(this._XamDataChartImplementation.GetMarkerBrushByIndex(index));
		}
		
		public Brush GetMarkerOutlineByIndex(int index)
		{
			return Brush.FromBrush(this._XamDataChartImplementation.GetMarkerOutlineByIndex(index));
		}

		/// <summary>
		/// Gets the axes that are used by series by title.
		/// </summary>
		[LocalizedCategory("LC_Collection")]
		[LocalizedDescription("UltraDataChart_Axes_Property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxesCollection Axes { get; internal set; }

		/// <summary>
		/// Returns whether the Axes property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeAxes()
		{
			// An empty or missing collection is treated as the default and is not serialized.
			return this.Axes != null && this.Axes.Count > 0;
		}

		/// <summary>
		/// Resets the Axes property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAxes()
		{
			// Axes stays null until OnCreateUltraDataChart assigns it, so the null check keeps a
			// reset that runs earlier from throwing.
			if (this.Axes != null)
				this.Axes.Clear();
		}
		#endregion

        #region UltraDataChart

		/// <summary>
		/// Gets the default brushes use by series, in ascending order, where the first brush is the first used and so on.
		/// </summary>
		private BrushCollection DefaultBrushes
		{
			get
			{
				// The default palette is read from the engine once and cached; it is the baseline
				// that ShouldSerializeBrushes and ShouldSerializeMarkerBrushes compare against.
				if (this.defaultBrushes == null)
					this.defaultBrushes = new BrushCollection(this.Implementation.GetDefaultBrushes());
				return this.defaultBrushes;
			}
		}

		/// <summary>
		/// Gets or sets the brushes used by series, in ascending order, where the first brush is the first used and so on.
		/// </summary>
		[LocalizedCategory("LC_Collection")]
		[LocalizedDescription("UltraDataChart_Brushes_Property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BrushCollection Brushes
		{
			get
			{
				// Created lazily around the engine's current brushes, so reading this property
				// before any set still reflects the engine.
				if (this._brushes == null)
					this._brushes = new BrushCollection(this.Implementation.Brushes);
				return this._brushes;
			}
			set
			{
				this._brushes = value;
				// The setter dereferences the value, so a null collection throws here; the engine
				// is given the wrapped Target collection.
				this.Implementation.Brushes = this._brushes.Target;
			}
		}

		/// <summary>
		/// Returns whether the Brushes property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeBrushes()
		{
			// Serialized only when the palette differs from the engine defaults.
			return !BrushCollection.IsSameAs(this._brushes, this.DefaultBrushes);
		}

		/// <summary>
		/// Resets the Brushes property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBrushes()
		{
			// A clone of the defaults goes through the setter, so the engine is given it too.
			this.Brushes = this.DefaultBrushes.CloneInternal();
		}

		/// <summary>
		/// Gets or sets the brushes used by markers in series, in ascending order, where the first brush is the first used and so on.
		/// </summary>
		[LocalizedCategory("LC_Collection")]
		[LocalizedDescription("UltraDataChart_MarkerBrushes_Property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BrushCollection MarkerBrushes
		{
			get
			{
				if (this._markerBrushes == null)
					this._markerBrushes = new BrushCollection(this.Implementation.MarkerBrushes);
				return this._markerBrushes;
			}
			set
			{
				this._markerBrushes = value;
				this.Implementation.MarkerBrushes = this._markerBrushes.Target;
			}
		}

		/// <summary>
		/// Returns whether the MarkerBrushes property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeMarkerBrushes()
		{
			// Marker brushes are compared with the same default palette as series brushes.
			return !BrushCollection.IsSameAs(this._markerBrushes, this.DefaultBrushes);
		}

		/// <summary>
		/// Resets the MarkerBrushes property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMarkerBrushes()
		{
			// Through the setter, so the engine is given the clone too.
			this.MarkerBrushes = this.DefaultBrushes.CloneInternal();
		}

		private BrushCollection DefaultOutlines
		{
			get
			{
				// The default outline palette is read from the engine once and cached for
				// comparison and reset.
				if (this.defaultOutlines == null)
					this.defaultOutlines = new BrushCollection(this.Implementation.GetDefaultOutlines());
				return this.defaultOutlines;
			}
		}

		/// <summary>
		/// Gets or sets the outlines used by series, in ascending order, where the first outline is the first used and so on.
		/// </summary>
		[LocalizedCategory("LC_Collection")]
		[LocalizedDescription("UltraDataChart_Outlines_Property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BrushCollection Outlines
		{
			get
			{
				// Created lazily around the engine's current outlines.
				if (this._outlines == null)
					this._outlines = new BrushCollection(this.Implementation.Outlines);
				return this._outlines;
			}
			set
			{
				this._outlines = value;
				// A null value throws here; the engine is given the wrapped Target collection.
				this.Implementation.Outlines = this._outlines.Target;
			}
		}

		/// <summary>
		/// Returns whether the Outlines property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeOutlines()
		{
			// Serialized only when the outlines differ from the engine defaults.
			return !BrushCollection.IsSameAs(this._outlines, this.DefaultOutlines);
		}

		/// <summary>
		/// Resets the Outlines property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetOutlines()
		{
			// Through the setter, so the engine is given the clone too.
			this.Outlines = this.DefaultOutlines.CloneInternal();
		}

		/// <summary>
		/// Gets or sets the outlines used by markers in series, in ascending order, where the first outline is the first used and so on.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Collection")]
		[LocalizedDescription("UltraDataChart_MarkerOutlines_Property")]
		public BrushCollection MarkerOutlines
		{
			get
			{
				if (this._markerOutlines == null)
					this._markerOutlines = new BrushCollection(this.Implementation.MarkerOutlines);
				return this._markerOutlines;
			}
			set
			{
				this._markerOutlines = value;
				this.Implementation.MarkerOutlines = this._markerOutlines.Target;
			}
		}

		/// <summary>
		/// Returns whether the MarkerOutlines property should be serialized by 
		/// a designer or not. This is for Infragistics internal use.
		/// </summary>
		protected bool ShouldSerializeMarkerOutlines()
		{
			// Marker outlines are compared with the same default outline palette.
			return !BrushCollection.IsSameAs(this._markerOutlines, this.DefaultOutlines);
		}

		/// <summary>
		/// Resets the MarkerOutlines property to its default value. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMarkerOutlines()
		{
			// Through the setter, so the engine is given the clone too.
			this.MarkerOutlines = this.DefaultOutlines.CloneInternal();
		}

		#endregion

		#region IUltraLicensedComponent Members

		UltraLicense IUltraLicensedComponent.License
		{
			get
			{
				return this.license;
			}
		}

		#endregion

		/// <summary>
		/// Design-time property that opens the about dialog.
		/// </summary>
		[DesignOnly(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public object About
		{
			get
			{
				// The value is always null; the property exists only so the designer can show the
				// about editor.
				return null;
			}
		}

		/// <summary>
		/// Occurs when a tooltip is about to be shown.
		/// </summary>
		[LocalizedDescription("UltraDataChart_TooltipShowing_Event")]
		public event TooltipShowingEventHandler TooltipShowing;

		#region private parts

		/// <summary>
		/// Fixup the AxisReferences for each series
		/// </summary>
		private void FixupSeriesAxisReferences()
		{
			// Each series resolves its axis references against this chart's Axes collection.
			SeriesCollection seriesCollection = this.Series;
			AxesCollection axesCollection = this.Axes;

			foreach (Series s in seriesCollection)
			{
				s.FixupAxisReferences(axesCollection);
			}
		}

		private UltraLicense license;
		BrushCollection defaultBrushes;
		private BrushCollection _brushes;
		private BrushCollection _markerBrushes;
		BrushCollection defaultOutlines;
		private BrushCollection _outlines;
		private BrushCollection _markerOutlines;

		private void OnCreateUltraDataChart()
		{
			this.BackColor = System.Drawing.Color.White;

			// The proxy must exist before ProvideContainer is called below, and it is sized right
			// away so the engine starts with the control's current bounds.
			this.Proxy = new GDIComponentProxy(this);
			this.Proxy.OnResize(this.Width, this.Height);
			
			// The engine calls this factory each time it needs composite tooltip content; only the
			// most recent proxy is kept in the field, so it is the only one Dispose later unhooks.
			Implementation.View.ViewManager.CreateCompositeToolTipContent = delegate
			{
				this.tooltipContentProxy = new CompositeTooltipProxy();
				// Content and container proxies both forward to RaiseTooltipShowing, so
				// TooltipShowing fires with this chart as the sender whichever proxy raised it.
				this.tooltipContentProxy.ProxyTooltipShowing += RaiseTooltipShowing;
				return this.tooltipContentProxy;
			};

			this.tooltipContainerProxy = new CompositeTooltipProxy();
			this.tooltipContainerProxy.ProxyTooltipShowing += RaiseTooltipShowing;

			// The container proxy is assigned before the engine is given its rendering container.
			Implementation.ToolTipContainer = this.tooltipContainerProxy;
			Implementation.ProvideContainer(this.Proxy);

			// Axes is created last; until this runs, Axes is null.
			this.Axes = new AxesCollection(this.Implementation);
		}

		private CompositeTooltipProxy tooltipContentProxy;
		private CompositeTooltipProxy tooltipContainerProxy;

		private void RaiseTooltipShowing(object sender, TooltipShowingEventArgs e)
		{
			// With no subscribers the event is dropped.
			if (this.TooltipShowing != null)
				this.TooltipShowing(this, e);
		}

		private void ResetInternal()
		{
			// Axes are cleared before the palettes are reset.
			this.ResetAxes();

			this.ResetBrushes();

			this.ResetMarkerBrushes();

			this.ResetOutlines();

			this.ResetMarkerOutlines();
		}

		internal override void OnEndInit()
		{
			// The base end-init runs first; then each axis finishes its own init, and only then
			// are series axis references resolved, so every axis is ready before a series looks it
			// up.
			base.OnEndInit();

			foreach (Axis axis in this.Axes)
			{
				axis.OnEndInit();
			}

			FixupSeriesAxisReferences();
		}

		/// <summary>
		/// Event generated when handle is created.
		/// </summary>
		/// <param name="e">Event argument</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// The proxy is resized again once the handle exists, because the size can change
			// between construction and handle creation.
			this.Proxy.OnResize(this.Width, this.Height);
		}

		/// <summary>
		/// Event generated when disposing the control.
		/// </summary>
		/// <param name="disposing">Call from Dispose() method.</param>
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first; the cached palettes and tooltip proxies are
			// released afterwards, and only on an explicit dispose.
			base.Dispose(disposing);

			if (disposing)
			{
				if (this.defaultBrushes != null)
				{
					this.defaultBrushes.Clear();
					this.defaultBrushes = null;
				}

				if (this.defaultOutlines != null)
				{
					this.defaultOutlines.Clear();
					this.defaultOutlines = null;
				}

				if (this.tooltipContentProxy != null)
				{
					// The handler is unhooked before Destroy so a destroyed proxy cannot raise
					// TooltipShowing on this chart.
					this.tooltipContentProxy.ProxyTooltipShowing -= RaiseTooltipShowing;
					this.tooltipContentProxy.Destroy();
					this.tooltipContentProxy = null;
				}

				if (this.tooltipContainerProxy != null)
				{
					this.tooltipContainerProxy.ProxyTooltipShowing -= RaiseTooltipShowing;
					this.tooltipContainerProxy.Destroy();
					this.tooltipContainerProxy = null;
				}
			}
		}
		#endregion
	}
}
