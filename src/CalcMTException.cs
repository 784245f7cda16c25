/*
 * Exception that carries free-form detail text about a failed measure-time calculation.
 */
using System;

namespace VTCMDLL
{
    internal class CalcMTException : Exception
    {
        public string m_strInfo;

        public override string ToString()
        {
            return "Exception calculating measure time: " + m_strInfo;
        }
    }
}
