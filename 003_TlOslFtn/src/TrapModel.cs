/*
 * Declares TrapModel with a single member, TrapModel_STD, as its only choice.
 */
namespace TlOslFtn
{
    public enum TrapModel { TrapModel_STD }
}
