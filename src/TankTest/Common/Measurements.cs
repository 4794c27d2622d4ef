/*
 * Data holders for measurements and the test tree: a base record, a record that also carries its
 * per-second RMS text, and tree nodes that hold child nodes and measurements. The proxies fill in
 * the flat fields, and the lists start empty.
 */
using System;
using System.Collections.Generic;
using TankTest.Common.Enums;
using TankTest.Common.Interfaces;

namespace TankTest.Common
{
    public class MeasurementBase : IMeasurementBase
    {
        public int Id { get; set; }
        public int TreeNodeId { get; set; }
        public DateTime RecordedOn { get; set; }
        public SensorChannel SensorChannel { get; set; }
        public int DeviceSerialNr { get; set; }
        public string SensorSerialNr { get; set; }
        public bool IsReference { get; set; }
        public double Rms { get; set; }
        public bool Selected { get; set; }
    }

    /// <summary>
    /// A recording with its RMS value per second (';' separated, invariant culture); "" when the
    /// recording has only its wave file.
    /// </summary>
    public class DynamicMeasurement : MeasurementBase
    {
        public string RMSValues { get; set; }
    }

    public class TreeNode
    {
        public TreeNode()
        {
            // Both lists exist from construction, so callers can add to them without null checks.
            Children = new TreeNodeList();
            Measurements = new List<IMeasurementBase>();
        }

        public int Id { get; set; }
        /// <summary>0 for a root node.</summary>
        public int ParentId { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Not filled in by TreeNodeProxy.GetData, so it stays 0 until set.
        /// </summary>
        public int Depth { get; set; }
        public TreeNodeList Children { get; set; }
        public List<IMeasurementBase> Measurements { get; set; }
    }

    public class TreeNodeList : List<TreeNode>
    {
        public TreeNodeList()
        {
        }

        /// <summary>
        /// The List constructor copies the items, so later changes to the given list do not show
        /// here.
        /// </summary>
        public TreeNodeList(List<TreeNode> items)
            : base(items)
        {
        }

        public List<TreeNode> Items
        {
            // Returns the list itself, not a copy.
            get { return this; }
        }
    }
}
