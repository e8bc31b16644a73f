/*
 * Holds the session string sent by the server.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class SessionVO
    {
        public string session;
    }
}
