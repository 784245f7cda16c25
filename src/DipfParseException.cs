/*
 * Exception for failures while streaming DIPF data; ToString puts a fixed message before
 * m_strInfo.
 */
using System;

namespace VTCMDLL
{
    internal class DipfParseException : Exception
    {
        public string m_strInfo;
        public override string ToString()
        {
            return "Exception while streaming DIPF:" + m_strInfo;
        }
    }
}
