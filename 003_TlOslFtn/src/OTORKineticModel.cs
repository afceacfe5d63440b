namespace TlOslFtn
{
    /// <summary>
    /// Kinetic models; FI_sca and FI2 name finite iteration methods.
    /// </summary>
    public enum OTORKineticModel { OK1, OK2, GOK, GA, FI_sca, GA2, MOK, FI2 }
}
