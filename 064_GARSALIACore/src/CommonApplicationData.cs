using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GARSALIA.Core
{
    /// <summary>
    /// A folder under the machine-wide application data folder (company\application\sub-folder), created on
    /// construction; with allUsers every user of the machine gets full control of it.
    /// </summary>
    public class CommonApplicationData
    {
        public CommonApplicationData(string companyFolder, string applicationFolder, string subFolder, bool allUsers)
        {
            Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companyFolder, applicationFolder, subFolder);
            var directory = Directory.CreateDirectory(Path);
            if (allUsers && OperatingSystem.IsWindows())
            {
                var security = directory.GetAccessControl();
                security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                directory.SetAccessControl(security);
            }
        }

        public string Path { get; }
    }
}
