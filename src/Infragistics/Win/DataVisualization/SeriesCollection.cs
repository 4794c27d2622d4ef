/*
 * Keeps a public ObservableCollection of series in step with the engine viewer's own series list.
 * Each override first changes the wrapper, which raises its change notification, and then applies
 * the same change at the same index to Target.Series, passing each item's engine series or null.
 * Positions match only while Target.Series is changed through this class alone. The
 * CollectionResetting event passes the engine list's reset event on to subscribers, with this
 * collection as the sender.
 */
using System;
using System.Collections.ObjectModel;
using EventHandler = System.EventHandler;
using controls = Infragistics.Controls;

namespace Infragistics.Win.DataVisualization
{
    [System.ComponentModel.Editor("Infragistics.Win.DataVisualization.SeriesCollectionEditor, Infragistics.Win.v14.2.Design, Version=14.2.20142.2092, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
    public class SeriesCollection : ObservableCollection<Series>
    {
        /// <summary>
        /// Holds the subscribers of CollectionResetting. The event accessors attach the engine
        /// handler when this field becomes non-null and detach it when it becomes null.
        /// </summary>
        public EventHandler _seriesCollectionResetting;

        /// <summary>
        /// Target must not be null, because every override below dereferences it.
        /// </summary>
        internal SeriesCollection(controls.SeriesViewer viewer)
        {
            this.Target = viewer;
        }

        internal controls.SeriesViewer Target { get; set; }

        protected override void ClearItems()
        {
            // The engine list is emptied before base.ClearItems raises the wrapper's Reset
            // notification, so listeners see both lists empty.
            this.Target.Series.Clear();
            base.ClearItems();
        }

        protected override void InsertItem(int index, Series item)
        {
            base.InsertItem(index, item);
            // A null item still takes a slot in the engine list, so later indices stay aligned.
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
            // Removal is mirrored by index, not by item, so it depends on both lists having the
            // same order.
            this.Target.Series.RemoveAt(index);
        }

        protected override void SetItem(int index, Series item)
        {
            base.SetItem(index, item);

            if (item == null)
            {
                // Nulls are mirrored here for the same reason as in InsertItem.
                this.Target.Series[index] = null;
                return;
            }

            this.Target.Series[index] = item.Implementation;
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            
            // The wrapper has already moved, but the engine series is still at oldIndex. It is
            // taken out and then reinserted, which matches the wrapper's own remove-then-insert.
            // Example: with A,B,C, MoveItem(0,2) gives B,C and then B,C,A in both lists.
            controls.Charts.Series series = this.Target.Series[oldIndex];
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
            // The engine list's sender is replaced by this collection, and the args are passed on
            // unchanged.
            if (this._seriesCollectionResetting != null)
                this._seriesCollectionResetting(this, args);
        }

	    #endregion

	    #region Public Events
		/// <summary>
		/// Occurs when the underlying series collection is being reset.
		/// </summary>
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
                // The engine handler is detached only when no subscriber is left.
                if (_seriesCollectionResetting == null)
                    this.Target.Series.CollectionResetting -= this.RaiseSeriesCollectionResetting;
            }
        }
	    #endregion
    }
}
