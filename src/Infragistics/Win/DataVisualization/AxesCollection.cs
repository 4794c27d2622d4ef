/*
 * Keeps a public list of Axis wrappers in step with the chart's engine axis list. Each insert,
 * replace, remove, move or clear is applied to the wrapper list and repeated at the same index on
 * Target.Axes, using each wrapper's Implementation, or null for a null item. The two lists stay
 * index-aligned only while every change goes through this collection. Reset notifications from the
 * engine list are forwarded through CollectionResetting with this collection as sender.
 */
namespace Infragistics.Win.DataVisualization
{
    using System;
    using System.Collections.ObjectModel;

    [System.ComponentModel.Editor("Infragistics.Win.DataVisualization.AxesCollectionEditor, Infragistics.Win.v16.1.Design, Version=16.1.20161.2033, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
    public class AxesCollection : ObservableCollection<Axis>
    {
        #region Constructors

        /// <summary>
        /// Target must be non-null before any item is changed, since every mutating override
        /// dereferences it.
        /// </summary>
        internal AxesCollection(Controls.Charts.XamDataChart chart)
        {
            Target = chart;
        }
        #endregion

        #region Properties
 
        internal Controls.Charts.XamDataChart Target { get; set; }

        #endregion

        #region Methods

        protected override void ClearItems()
        {
            // Unlike the other overrides, the engine list is changed before the wrapper list here.
            this.Target.Axes.Clear();
            base.ClearItems();
        }

        protected override void InsertItem(int index, Axis item)
        {
            base.InsertItem(index, item);
            if (item == null)
            {
                this.Target.Axes.Insert(index, null);
            }
            else
            {
                // Inserting X at index 1 into [A, B] gives [A, X, B] here and puts X's
                // implementation at index 1 of the engine list.
                this.Target.Axes.Insert(index, item.Implementation);
            }            
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.Target.Axes.RemoveAt(index);
        }

        protected override void SetItem(int index, Axis item)
        {
            base.SetItem(index, item);
            if (item == null)
            {
                this.Target.Axes[index] = null;
            }
            else
            {
                this.Target.Axes[index] = item.Implementation;
            }            
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            // The engine list has not moved yet, so oldIndex still finds the axis there; removing
            // it and then inserting at newIndex repeats the base move.
            var axis = this.Target.Axes[oldIndex];
            this.Target.Axes.RemoveAt(oldIndex);
            this.Target.Axes.Insert(newIndex, axis);
        }
        /// <summary>
        /// Re-raises the engine's reset event with this collection as sender and passes the
        /// original args through.
        /// </summary>
        private void RaiseAxisCollectionResetting(object sender, EventArgs args)
        {
            if (this._axesCollectionResetting != null)
            {
                this._axesCollectionResetting(this, args);
            }
        }
        /// <summary>
        /// Backing delegate for CollectionResetting; whether it is null decides whether the
        /// forwarder stays attached to the engine list.
        /// </summary>
        public EventHandler _axesCollectionResetting;

        public event EventHandler CollectionResetting
        {
            add
            {
                this._axesCollectionResetting += value;

                // The engine's reset event is forwarded, once, while any handler is attached here:
                // the forwarder is detached before it is attached so the engine never holds it twice.
                if (this._axesCollectionResetting != null)
                {
                    this.Target.Axes.CollectionResetting -= RaiseAxisCollectionResetting;
                    this.Target.Axes.CollectionResetting += RaiseAxisCollectionResetting;
                }
            }
            remove
            {
                this._axesCollectionResetting -= value;

                // Detaches the forwarder once the last handler is removed, so the engine list no
                // longer references this method.
                if (this._axesCollectionResetting == null)
                {
                    this.Target.Axes.CollectionResetting -= RaiseAxisCollectionResetting;
                }
            }
        }
        #endregion
    }
}
