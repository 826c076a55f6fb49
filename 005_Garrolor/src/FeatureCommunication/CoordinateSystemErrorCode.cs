/*
 * A protobuf enum with only its zero value, Unspecified, which proto3 requires as the default for
 * unset fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  public enum CoordinateSystemErrorCode {
    [pbr::OriginalName("COORDINATE_SYSTEM_ERROR_CODE_Unspecified")] Unspecified = 0,
  }

}
