/*
 * Three 16-bit version numbers; no member sets them, so each reads 0.
 */
namespace RennoVex.Responses
{
    public struct OvmVersionInformation
    {
        public ushort OvmVersion { get; private set; }

        public ushort PlatformId { get; private set; }

        public ushort PlatformLanguageVersion { get; private set; }
    }
}
