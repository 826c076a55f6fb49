/*
 * Loads a saved building from a file: it opens the file read-only while still letting other
 * processes write it, checks the file's version header, and then deserializes the stored root
 * object through a private proxy type. The result is the building held by that proxy, or null with
 * a short error message.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class BuildingLoader
    {
        public static MetrologyBuilding LoadBuildingFromSaiFile(string filePathToSaiFile, out string error)
        {
            using (FileStream fs = new FileStream(filePathToSaiFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                BlurSerializer.GetBlurAssemblies(false);
                // If the header check fails, nothing is deserialized and the caller gets null plus
                // an error text.
                if (MetrologyBuilding.GetFileVersionAndSavedDate(fs, out var ver, out var _) == false)
                {
                    error = "Not a valid SAI file.";
                    return null;
                }

                // The stored root type name "Facade" is mapped to FacadeProxy, so the root record
                // is read by the proxy's constructor instead of by any other class.
                var renames = new Dictionary<string, Type>
                    {
                        { "Facade", typeof(FacadeProxy) }, // current Facade class
                    };
                try
                {
                    var facadeProxy = (FacadeProxy)BlurSerializer.Deserialize(fs, true, null, renames, false);
                    error = null;
                    return facadeProxy.Bld;
                }
                catch (Exception)
                {
                    error = $"Error reading file.";
                    return null;
                }
            }
        }

        private class FacadeProxy : IBlurSerializable
        {
            public MetrologyBuilding Bld { get; }

            /// <summary>
            /// The serializer calls this constructor, which reads exactly one object from the
            /// stream, the building.
            /// </summary>
            protected FacadeProxy(BlurSerializer s)
            {
                Bld = (MetrologyBuilding)s.ReadObject();
            }

            public void Serialize(BlurSerializer s)
            {
                // The proxy can only read; writing through it throws.
                throw new NotSupportedException();
            }
        }
    }
}
