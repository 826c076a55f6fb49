using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Only the password is saved, so a loaded guard that has a password starts unauthenticated.
    /// </summary>
    [Blur("PasswordGuard", 0)]
    public class PasswordGuard : GarsaliaLightVmBase, IPasswordGuard, IBlurSerializable
    {
        #region Fields

        private string _password;
        private bool _authenticated;

        #endregion
        
        #region Serialization

        public void Serialize(BlurSerializer s)
        {
            s.Write(_password);
        }

        protected PasswordGuard(BlurSerializer s)
        {
            _password = s.ReadString();
        }

        #endregion

        #region Constructor

        public PasswordGuard()
        {
        }

        #endregion 

        #region IPasswordGuard

        public bool Authenticated
        {
            // With no password set, the guard always reports authenticated.
            get { return !Enabled || _authenticated; }
            private set
            {
                if (_authenticated == value)
                {
                    return;
                }

                _authenticated = value;
                // ReSharper disable ExplicitCallerInfoArgument
                RaisePropertyChanged("Authenticated");
                // ReSharper restore ExplicitCallerInfoArgument
            }
        }

        public bool Enabled
        {
            // Any non-null password enables the guard, including an empty string. Only null
            // disables it.
            get { return _password != null; }
        }

        /// <summary>
        /// A wrong password does not clear an earlier successful authentication.
        /// </summary>
        public bool Validate(string pwd)
        {
            bool correctPassword = IsPasswordCorrect(pwd);

            if (correctPassword)
            {
                Authenticated = true;
            }

            return correctPassword;
        }

        public bool IsPasswordCorrect(string pwd)
        {
            return pwd.Equals(_password);
        }

        /// <summary>
        /// Whoever sets the password is treated as authenticated. Passing null turns the guard off.
        /// </summary>
        public void SetPassword(string pwd)
        {
            _password = pwd;
            Authenticated = true;
            // ReSharper disable ExplicitCallerInfoArgument
            RaisePropertyChanged("Enabled");
            // ReSharper restore ExplicitCallerInfoArgument
        }

        #endregion
    }
}
