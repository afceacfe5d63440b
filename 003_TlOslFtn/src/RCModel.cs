/*
 * Declares RCModel with a single member, StdModel, as its only choice.
 */
namespace TlOslFtn
{
    public enum RCModel { StdModel }
}
