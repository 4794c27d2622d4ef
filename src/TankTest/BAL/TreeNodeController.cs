/*
 * Passes the check for a valid tree node structure in a database file straight to TreeNodeProxy.
 */
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.DAL;

namespace TankTest.BAL
{
    public class TreeNodeController
    {
        public static bool HasValidTreeNodeStructure(string dbFile)
        {
            return TreeNodeProxy.HasValidTreeNodeStructure(dbFile);
        }
    }
}
