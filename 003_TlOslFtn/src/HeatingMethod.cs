/*
 * Lists four heating method choices: Random, Linear, QuasiLinear and None.
 */
using System;

namespace TlOslFtn
{
    public enum HeatingMethod
    {
        Random, Linear, QuasiLinear, None
    }
}
