/*
 * Loads the tree nodes stored in a database file and, when asked, attaches each stored measurement
 * summary to the node whose Id equals its TreeNodeId. It then rebuilds the flat node list into a
 * nested tree that carries a depth for each node. Reading the last measurement and saving a
 * measurement are passed straight to MeasurementProxy.
 */
using System.Collections.Generic;
using System.Linq;
using TankTest.Common;
using TankTest.Common.Helpers;
using TankTest.Common.Interfaces;
using TankTest.DAL;

namespace TankTest.BAL
{
    public class MeasurementController
    {
        public static TreeNodeList GetData(string dbFile, bool inclMeasurements)
        {
            //retrieve tree nodes
            TreeNodeList treeNodes = TreeNodeProxy.GetData(dbFile);

            //retrieve measurement summaries
            if(inclMeasurements)
            {
                var measurements = MeasurementProxy.GetSummaries(dbFile);
                foreach(var measurement in measurements)
                {
                    // The search is linear for each summary, and with duplicate Ids the first node
                    // wins; a summary whose TreeNodeId matches no node is dropped without notice.
                    var treeNode = treeNodes.Items.Where(t => t.Id == measurement.TreeNodeId).FirstOrDefault();
                    if(treeNode != null)
                    {
                        treeNode.Measurements.Add(measurement);
                    }
                }
            }

            //structure tree nodes
            treeNodes = new TreeNodeList(treeNodes.Items.RecursiveJoin(element => element.Id, element => element.ParentId, (element, index, depth, children) =>
                (new TreeNode
                {
                    Id = element.Id,
                    Name = element.Name,
                    ParentId = element.ParentId,
                    Key = element.Key,
                    Order = element.Order,
                    Children = new TreeNodeList(children.ToList()),
                    Measurements = new List<IMeasurementBase>(element.Measurements),
                    Depth = depth
                })).ToList());

            // The returned nodes are new TreeNode objects built by the RecursiveJoin callback, and
            // each gets a new Measurements list copied from the flat node it replaces.
            return treeNodes;
        }

        public static IMeasurementBase GetLastMeasurement(string dbFile)
        {
            return MeasurementProxy.GetLastMeasurement(dbFile);
        }

        public static void Save(string dbFile, IMeasurementBase measurement)
        {
            MeasurementProxy.Save(dbFile, measurement);
        }
    }
}
