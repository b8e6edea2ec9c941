// Namespaces that the SDK's files import but that hold none of the SDK's types. An empty
// declaration is enough for the using directives to resolve inside this assembly.
namespace RennoVex.Messaging { }
namespace RennoVex.Internal.Serial { }
namespace RennoVex.Internal.Virtuoso { }
namespace RennoVex.Devices { }
