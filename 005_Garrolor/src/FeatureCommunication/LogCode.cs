/*
 * Names the codes for Log.Code. Only Unspecified = 0 exists, and Log treats it as absent.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  public enum LogCode {
    [pbr::OriginalName("LOG_CODE_Unspecified")] Unspecified = 0,
  }

}
