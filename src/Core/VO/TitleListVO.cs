/*
 * Holds the list of titles sent by the server.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class TitleListVO
    {
        public List<TitleVO> titles;
    }
}
