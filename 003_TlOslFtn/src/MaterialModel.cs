namespace TlOslFtn
{
    /// <summary>
    /// Material model: OTOR or INT.
    /// </summary>
    public enum MaterialModel { mmOTOR, mmINT }
}
