/*
 * Declares MaterialModel, selecting between the two choices Otor and Int.
 */
namespace TlOslFtn
{
    public enum MaterialModel { Otor, Int }
}
