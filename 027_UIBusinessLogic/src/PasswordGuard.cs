/*
 * Guards a view model with an optional password, stored only as a PBKDF2-SHA256 hash string, and
 * tracks whether the user has entered it. SetPassword hashes with a fresh 16-byte salt and 100000
 * iterations, marks the guard authenticated and raises change notifications. Validate rehashes the
 * input with the stored salt and count and sets Authenticated on a match. Serialization writes the
 * hash string, and the loading constructor hashes plain text read from older schema data.
 */
using System;
using System.Security.Cryptography;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    [Blur("PasswordGuard", 1)]
    public class PasswordGuard : GarsaliaLightVmBase, IPasswordGuard, IBlurSerializable
    {
        #region Fields

        private string _password;
        /// <summary>
        /// Only ever set to true by the shown methods; Authenticated also reports true whenever no
        /// password is set, whatever this flag holds.
        /// </summary>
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
            // Schema 0 saved the password itself; it is hashed on load.
            if (s.GetSavedSchema(typeof(PasswordGuard)) < 1 && _password != null)
                _password = HashPassword(_password, RandomNumberGenerator.GetBytes(16), 100000);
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
            get { return !Enabled || _authenticated; }
            private set
            {
                // Returning early avoids raising a change notification when the value does not
                // change.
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
            get { return _password != null; }
        }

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
            if (_password == null) return false;
            // Stored as "iterations$salt$hash", salt and hash in Base64.
            string[] parts = _password.Split('$');
            // For a stored "100000$salt$hash", parts[0] gives the iteration count and parts[1] the
            // salt, so rehashing rebuilds the full string and a plain string comparison decides
            // the match.
            return HashPassword(pwd, Convert.FromBase64String(parts[1]), int.Parse(parts[0])).Equals(_password);
        }

        private static string HashPassword(string pwd, byte[] salt, int iterations)
        {
            // A 32-byte key encodes to 44 Base64 characters and a 16-byte salt to 24.
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(pwd, salt, iterations, HashAlgorithmName.SHA256, 32);
            return iterations + "$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(hash);
        }

        public void SetPassword(string pwd)
        {
            // Null clears the hash, which turns Enabled off; Authenticated is set to true in both
            // cases.
            _password = pwd == null ? null : HashPassword(pwd, RandomNumberGenerator.GetBytes(16), 100000);
            Authenticated = true;
            // ReSharper disable ExplicitCallerInfoArgument
            RaisePropertyChanged("Enabled");
            // ReSharper restore ExplicitCallerInfoArgument
        }

        #endregion
    }
}
