/*
 * Declares TlOslMode with four choices: TL, OSL, TLOSL and None.
 */
namespace TlOslFtn
{
    public enum TlOslMode { TL, OSL, TLOSL, None }
}
