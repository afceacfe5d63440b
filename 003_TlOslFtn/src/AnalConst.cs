/*
 * An empty class whose only constructor takes no arguments and does nothing.
 */
namespace TlOslFtn
{
    public class AnalConst
    {
        public AnalConst()
        {
        }
    }
}
