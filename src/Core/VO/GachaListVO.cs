/*
 * Holds the list of gachas sent by the server.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class GachaListVO
    {
        public List<GachaVO> gachas;
    }
}
