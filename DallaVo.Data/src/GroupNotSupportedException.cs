/*
 * NotSupportedException whose message is the group-not-found resource text formatted with the
 * requested group level.
 */
using DallaVo.Data.Properties;
using System;

namespace DallaVo.Data
{
    internal class GroupNotSupportedException : NotSupportedException
    {
        public GroupNotSupportedException(int level) 
            : base(string.Format(Resource.DWEXPR_GROUP_NOTFOUND, level))
        {
        }
    }

}
