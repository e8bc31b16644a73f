/*
 * Holds an NPC's illustration path and home voice numbers.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class NpcVO
    {
        public string illustration_path;
        public List<int> home_voices;
    }
}
