// Namespaces of MelviVik that its files import but that hold nothing the program uses.
namespace MelviVik.Activation
{
}

namespace MelviVik.Business.Structs
{
}

namespace MelviVik.GARRALIA270.DataImport
{
}
