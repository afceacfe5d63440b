namespace TlOslFtn
{
    /// <summary>
    /// Kinetic models; mFI and mFI2 name finite iteration methods.
    /// </summary>
    public enum OTORKineticModel { m1OK, m2OK, mGOK, mGA, mFI, mGA2, mMOK, mFI2 }
}
