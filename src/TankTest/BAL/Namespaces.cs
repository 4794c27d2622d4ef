// Namespaces of TankTest that its files import but that hold nothing the program uses.
namespace TankTest.BAL.SyncStructures2
{
}
