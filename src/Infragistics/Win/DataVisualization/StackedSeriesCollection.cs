/*
 * Keeps a public ObservableCollection of stacked fragment series in step with the Series list of
 * an engine stacked series. Insert, remove, replace, move and clear each update the wrapper first
 * and then repeat the same change at the same index on Target.Series. Each item's engine fragment
 * or null is used, so both lists keep equal length and order. CollectionResetting passes on the
 * engine list's reset event, with this collection as the sender.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EventHandler = System.EventHandler;
using controls = Infragistics.Controls.Charts;
using IEnumerable = System.Collections.IEnumerable;

namespace Infragistics.Win.DataVisualization
{
    [System.ComponentModel.Editor("Infragistics.Win.DataVisualization.SeriesCollectionEditor, Infragistics.Win.v14.2.Design, Version=14.2.20142.2092, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
    public class StackedSeriesCollection : ObservableCollection<StackedFragmentSeries>
    {
        /// <summary>
        /// Subscriber list for CollectionResetting. Whether it is null decides whether the engine
        /// handler stays attached.
        /// </summary>
        public EventHandler _seriesCollectionResetting;

        /// <summary>
        /// The engine stacked series given here becomes Target and must not be null, because every
        /// override uses it.
        /// </summary>
        internal StackedSeriesCollection(controls.StackedSeriesBase viewer)
        {
            this.Target = viewer;
        }

        internal controls.StackedSeriesBase Target { get; set; }

        protected override void ClearItems()
        {
            // The engine fragments are cleared first, so the wrapper's later Reset notification
            // finds both lists empty.
            this.Target.Series.Clear();
            base.ClearItems();
        }

        protected override void InsertItem(int index, StackedFragmentSeries item)
        {
            base.InsertItem(index, item);
            // A null entry is inserted on the engine side too, so the index of every later
            // fragment still matches.
            if (item == null)
            {
                this.Target.Series.Insert(index, null);
                return;
            }

            this.Target.Series.Insert(index, item.Implementation);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Removal goes by position, which is correct only while both lists match item for
            // item.
            this.Target.Series.RemoveAt(index);
        }

        protected override void SetItem(int index, StackedFragmentSeries item)
        {
            base.SetItem(index, item);

            // Replacing with null writes null to the engine slot, keeping lengths equal.
            if (item == null)
            {
                this.Target.Series[index] = null;
                return;
            }

            this.Target.Series[index] = item.Implementation;
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            
            // The fragment is read at oldIndex because the engine list has not moved yet. Example:
            // with X,Y, MoveItem(1,0) removes Y to give X, then inserts Y at 0 to give Y,X.
            controls.StackedFragmentSeries series = this.Target.Series[oldIndex];
            this.Target.Series.RemoveAt(oldIndex);
            this.Target.Series.Insert(newIndex, series);
        }

	    #region Private private parts

        /// <summary>
        /// Bubbles the event from an implementation series collection upward
        /// so that users may subscribe to the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void RaiseSeriesCollectionResetting(object sender, EventArgs args)
        {
            // Raised with this collection as sender, so handlers never see the engine list.
            if (this._seriesCollectionResetting != null)
                this._seriesCollectionResetting(this, args);
        }

	    #endregion

	    #region Public Events
        public event EventHandler CollectionResetting
        {
            add
            {
                _seriesCollectionResetting += value;
                // The engine handler is detached before it is attached, so the engine holds it once
                // whatever the number of subscribers; it is removed when the last subscriber leaves.
                if (_seriesCollectionResetting != null)
                {
                    this.Target.Series.CollectionResetting -= this.RaiseSeriesCollectionResetting;
                    this.Target.Series.CollectionResetting += this.RaiseSeriesCollectionResetting;
                }
            }
            remove
            {
                _seriesCollectionResetting -= value;
                // When the last subscriber leaves, the engine handler is detached so the engine
                // list no longer calls back.
                if (_seriesCollectionResetting == null)
                    this.Target.Series.CollectionResetting -= this.RaiseSeriesCollectionResetting;
            }
        }
	    #endregion
    }
}
