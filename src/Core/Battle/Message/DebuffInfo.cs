/*
 * Serializable record pairing a debuff type with the value it stays valid until.
 */
using System;
using UnityEngine;

namespace Core.Battle.Message
{
    [System.Serializable]
	public class DebuffInfo
	{
		public DebuffType type;
		public int valid_until;

		public DebuffInfo(DebuffType type, int valid_until)
		{
			this.type = type;
			this.valid_until = valid_until;
		}
	}
}
