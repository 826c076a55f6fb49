/*
 * Treats two user actions as equal when they have the same runtime type and the same MenuTitle,
 * with two nulls counting as equal.
 */
using System.Collections.Generic;
using UI.Interfaces.Commands.Base;

namespace UI.WpfCore.Controls
{
    public class UserActionTypeComparer : IEqualityComparer<IUserAction>
    {
        #region IEqualityComparer
        public bool Equals(IUserAction first, IUserAction second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            return first.GetType() == second.GetType() && first.MenuTitle == second.MenuTitle;
        }

        public int GetHashCode(IUserAction thing)
        {
            // The constant hash stays consistent with Equals, but it puts every action in one
            // bucket, so hashed collections compare each pair with Equals.
            return 1;
        }
        #endregion IEqualityComparer
    }
}
