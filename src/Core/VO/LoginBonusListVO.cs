/*
 * Holds the list of login bonuses sent by the server.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class LoginBonusListVO
    {
        public List<LoginBonusVO> login_bonuses;
    }
}
