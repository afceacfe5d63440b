/*
 * Declares INTApproxModel, selecting between the two choices FI and QSA.
 */
namespace TlOslFtn
{
    public enum INTApproxModel { FI, QSA }
}
