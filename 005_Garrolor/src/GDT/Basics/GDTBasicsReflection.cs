#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  /// <summary>Holder for reflection information generated from GDTBasics.proto</summary>
  public static class GDTBasicsReflection {
    #region Descriptor
    /// <summary>File descriptor for GDTBasics.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // No work is done here. The runtime runs the static constructor before this getter can
      // execute, so the field is already set on every call. Every caller gets the same
      // FileDescriptor instance, and no locking is needed because the runtime runs type
      // initialization only once and blocks other threads until it ends.
      get { return descriptor; }
    }
    /// <summary>
    /// This field is assigned only by the static constructor and is never replaced afterwards. If
    /// that constructor throws, for example on malformed Base64 or on a descriptor the library
    /// rejects, the type fails to initialize. Every later access to Descriptor then throws
    /// TypeInitializationException rather than returning null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// This constructor runs at most once, triggered by the first use of the class. The order of
    /// its two steps matters. The bytes are decoded first, and only then is the descriptor built.
    /// Building it reads FeatureCommunicationReflection.Descriptor, which runs that class's own
    /// static constructor first. The dependency descriptor therefore exists before this one is
    /// cross-linked to it.
    /// </summary>
    static GDTBasicsReflection() {
      // string.Concat joins the quoted pieces into one Base64 text before decoding; the split into
      // pieces only keeps the source lines short and has no meaning of its own.
      // Convert.FromBase64String throws FormatException if the joined text is not valid Base64.
      // The resulting bytes are a serialized FileDescriptorProto, the form that FromGeneratedCode
      // expects as its first argument.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9HRFRCYXNpY3MucHJvdG8SEkhleGFnb24uR0RULkJhc2ljcxoaRmVhdHVy",
            "ZUNvbW11bmljYXRpb24ucHJvdG8ilQIKEUxvY2F0aW9uVG9sZXJhbmNlEh0K",
            "FWxvY2F0aW9uX3RvbGVyYW5jZV9pZBgBIAEoBhISCgpmZWF0dXJlX2lkGAIg",
            "ASgGEmIKM3RvbGVyYW5jZV96b25lX3N1cmZhY2Vfbm9ybWFsX2luX3JlcG9y",
            "dF9jb29yZGluYXRlcxgDIAEoCzIlLkhleGFnb24uRmVhdHVyZUNvbW11bmlj",
            "YXRpb24uVmVjdG9yMxIXCg91cHBlcl90b2xlcmFuY2UYBCABKAESFwoPbG93",
            "ZXJfdG9sZXJhbmNlGAUgASgBEjcKEWZlYXR1cmVfbWF0aF90eXBlGAYgASgO",
            "MhwuSGV4YWdvbi5HRFQuQmFzaWNzLk1hdGhUeXBlIqkCChFEaXN0YW5jZVRv",
            "bGVyYW5jZRIdChVkaXN0YW5jZV90b2xlcmFuY2VfaWQYASABKAYSEwoLZmVh",
            "dHVyZV9pZHMYAiADKAYSFwoPdXBwZXJfdG9sZXJhbmNlGAMgASgBEhcKD2xv",
            "d2VyX3RvbGVyYW5jZRgEIAEoARI3ChFmZWF0dXJlX21hdGhfdHlwZRgFIAEo",
            "DjIcLkhleGFnb24uR0RULkJhc2ljcy5NYXRoVHlwZRIcChRvcmlnaW5fZmVh",
            "dHVyZV9pbmRleBgGIAEoBhJXCihkaXN0YW5jZV9kaXJlY3Rpb25faW5fcmVw",
            "b3J0X2Nvb3JkaW5hdGVzGAcgASgLMiUuSGV4YWdvbi5GZWF0dXJlQ29tbXVu",
            "aWNhdGlvbi5WZWN0b3IzIu4CCg5BbmdsZVRvbGVyYW5jZRIaChJhbmdsZV90",
            "b2xlcmFuY2VfaWQYASABKAYSFwoLZmVhdHVyZV9pZHMYAiADKAZCAhgBEiIK",
            "GnVwcGVyX3RvbGVyYW5jZV9pbl9yYWRpYW5zGAMgASgBEiIKGmxvd2VyX3Rv",
            "bGVyYW5jZV9pbl9yYWRpYW5zGAQgASgBEhkKEW9yaWdpbl9mZWF0dXJlX2lk",
            "GAYgASgGEh0KFXRvbGVyYW5jZWRfZmVhdHVyZV9pZBgHIAEoBhJhCi53b3Jr",
            "cGxhbmVfc3VyZmFjZV9ub3JtYWxfaW5fcmVwb3J0X2Nvb3JkaW5hdGVzGAgg",
            "ASgLMiUuSGV4YWdvbi5GZWF0dXJlQ29tbXVuaWNhdGlvbi5WZWN0b3IzQgIY",
            "ARJCChN2aWV3X3N1cmZhY2Vfbm9ybWFsGAkgASgLMiUuSGV4YWdvbi5GZWF0",
            "dXJlQ29tbXVuaWNhdGlvbi5WZWN0b3IzIq8EChBQbHVzTWludXNSZXF1ZXN0",
            "EkIKE2xvY2F0aW9uX3RvbGVyYW5jZXMYASADKAsyJS5IZXhhZ29uLkdEVC5C",
            "YXNpY3MuTG9jYXRpb25Ub2xlcmFuY2USQgoTZGlzdGFuY2VfdG9sZXJhbmNl",
            "cxgCIAMoCzIlLkhleGFnb24uR0RULkJhc2ljcy5EaXN0YW5jZVRvbGVyYW5j",
            "ZRI8ChBhbmdsZV90b2xlcmFuY2VzGAcgAygLMiIuSGV4YWdvbi5HRFQuQmFz",
            "aWNzLkFuZ2xlVG9sZXJhbmNlEjcKCGZlYXR1cmVzGAMgAygLMiUuSGV4YWdv",
            "bi5GZWF0dXJlQ29tbXVuaWNhdGlvbi5GZWF0dXJlEl0KJ3RyYW5zZm9ybWF0",
            "aW9uX2Zyb21fbWVhc3VyZWRfdG9fbm9taW5hbBgEIAEoCzIsLkhleGFnb24u",
            "RmVhdHVyZUNvbW11bmljYXRpb24uVHJhbnNmb3JtYXRpb24SZwoxdHJhbnNm",
            "b3JtYXRpb25fZnJvbV9yZXBvcnRfY29vcmRpbmF0ZXNfdG9fbm9taW5hbBgF",
            "IAEoCzIsLkhleGFnb24uRmVhdHVyZUNvbW11bmljYXRpb24uVHJhbnNmb3Jt",
            "YXRpb24SVAocdG9sZXJhbmNlZF9mZWF0dXJlX2dlbmVyYXRvchgGIAEoDjIu",
            "LkhleGFnb24uR0RULkJhc2ljcy5Ub2xlcmFuY2VkRmVhdHVyZUdlbmVyYXRv",
            "ciLmBQoXTG9jYXRpb25Ub2xlcmFuY2VSZXN1bHQSHQoVbG9jYXRpb25fdG9s",
            "ZXJhbmNlX2lkGAEgASgGEhIKCmZlYXR1cmVfaWQYAiABKAYSUgojbm9taW5h",
            "bF9wb2ludF9pbl9yZXBvcnRfY29vcmRpbmF0ZXMYAyABKAsyJS5IZXhhZ29u",
            "LkZlYXR1cmVDb21tdW5pY2F0aW9uLlZlY3RvcjMSYgozdG9sZXJhbmNlX3pv",
            "bmVfc3VyZmFjZV9ub3JtYWxfaW5fcmVwb3J0X2Nvb3JkaW5hdGVzGAQgASgL",
            "MiUuSGV4YWdvbi5GZWF0dXJlQ29tbXVuaWNhdGlvbi5WZWN0b3IzEhcKD3Vw",
            "cGVyX3RvbGVyYW5jZRgFIAEoARIXCg9sb3dlcl90b2xlcmFuY2UYBiABKAES",
            "FQoNbm9taW5hbF92YWx1ZRgHIAEoARIXCg9tZWFzdXJlZF92YWx1ZXMYCCAD",
            "KAESGgoSbWluX21lYXN1cmVkX3ZhbHVlGAkgASgBEhoKEm1heF9tZWFzdXJl",
            "ZF92YWx1ZRgKIAEoARIXCg9pc19pbl90b2xlcmFuY2UYCyABKAgSWQoqdG9s",
            "ZXJhbmNlZF9mZWF0dXJlX2luX21lYXN1cmVkX2Nvb3JkaW5hdGVzGAwgAygL",
            "MiUuSGV4YWdvbi5GZWF0dXJlQ29tbXVuaWNhdGlvbi5WZWN0b3IzElcKKHRv",
            "bGVyYW5jZWRfZmVhdHVyZV9pbl9yZXBvcnRfY29vcmRpbmF0ZXMYDSADKAsy",
            "JS5IZXhhZ29uLkZlYXR1cmVDb21tdW5pY2F0aW9uLlZlY3RvcjMSXQowYXNz",
            "b2NpYXRlZF9mZWF0dXJlX3NoYXBlX2luX21lYXN1cmVkX2Nvb3JkaW5hdGVz",
            "GA4gASgLMiMuSGV4YWdvbi5GZWF0dXJlQ29tbXVuaWNhdGlvbi5TaGFwZRIa",
            "ChJsb2NhdGlvbl9kZXZpYXRpb24YDyABKAEi5gYKHkRpc3RhbmNlVG9sZXJh",
            "bmNlRmVhdHVyZVJlc3VsdBIdChVkaXN0YW5jZV90b2xlcmFuY2VfaWQYASAB",
            "KAYSGQoRb3JpZ2luX2ZlYXR1cmVfaWQYAiABKAYSGwoTbWVhc3VyZWRfZmVh",
            "dHVyZV9pZBgDIAEoBhIXCg91cHBlcl90b2xlcmFuY2UYBCABKAESFwoPbG93",
            "ZXJfdG9sZXJhbmNlGAUgASgBEhUKDW5vbWluYWxfdmFsdWUYBiABKAESFwoP",
            "bWVhc3VyZWRfdmFsdWVzGAcgAygBEhoKEm1pbl9tZWFzdXJlZF92YWx1ZRgI",
            "IAEoARIaChJtYXhfbWVhc3VyZWRfdmFsdWUYCSABKAESFwoPaXNfaW5fdG9s",
            "ZXJhbmNlGAogASgIElkKKnRvbGVyYW5jZWRfZmVhdHVyZV9pbl9tZWFzdXJl",
            "ZF9jb29yZGluYXRlcxgLIAMoCzIlLkhleGFnb24uRmVhdHVyZUNvbW11bmlj",
            "YXRpb24uVmVjdG9yMxJdCjBhc3NvY2lhdGVkX2ZlYXR1cmVfc2hhcGVfaW5f",
            "bWVhc3VyZWRfY29vcmRpbmF0ZXMYDCABKAsyIy5IZXhhZ29uLkZlYXR1cmVD",
            "b21tdW5pY2F0aW9uLlNoYXBlElkKLG9yaWdpbl9mZWF0dXJlX3NoYXBlX2lu",
            "X21lYXN1cmVkX2Nvb3JkaW5hdGVzGA0gASgLMiMuSGV4YWdvbi5GZWF0dXJl",
            "Q29tbXVuaWNhdGlvbi5TaGFwZRJXCih0b2xlcmFuY2VkX2ZlYXR1cmVfaW5f",
            "cmVwb3J0X2Nvb3JkaW5hdGVzGA4gAygLMiUuSGV4YWdvbi5GZWF0dXJlQ29t",
            "bXVuaWNhdGlvbi5WZWN0b3IzElcKKm9yaWdpbl9mZWF0dXJlX3NoYXBlX2lu",
            "X3JlcG9ydF9jb29yZGluYXRlcxgPIAEoCzIjLkhleGFnb24uRmVhdHVyZUNv",
            "bW11bmljYXRpb24uU2hhcGUSVwooZGlzdGFuY2VfZGlyZWN0aW9uX2luX3Jl",
            "cG9ydF9jb29yZGluYXRlcxgQIAEoCzIlLkhleGFnb24uRmVhdHVyZUNvbW11",
            "bmljYXRpb24uVmVjdG9yMxIaChJkaXN0YW5jZV9kZXZpYXRpb24YESABKAEi",
            "1AIKF0Rpc3RhbmNlVG9sZXJhbmNlUmVzdWx0Eh0KFWRpc3RhbmNlX3RvbGVy",
            "YW5jZV9pZBgBIAEoBhIXCg91cHBlcl90b2xlcmFuY2UYAiABKAESFwoPbG93",
            "ZXJfdG9sZXJhbmNlGAMgASgBEhUKDW5vbWluYWxfdmFsdWUYBCABKAESFwoP",
            "bWVhc3VyZWRfdmFsdWVzGAUgAygBEhoKEm1pbl9tZWFzdXJlZF92YWx1ZRgG",
            "IAEoARIaChJtYXhfbWVhc3VyZWRfdmFsdWUYByABKAESFwoPaXNfaW5fdG9s",
            "ZXJhbmNlGAggASgIEksKD2ZlYXR1cmVfcmVzdWx0cxgJIAMoCzIyLkhleGFn",
            "b24uR0RULkJhc2ljcy5EaXN0YW5jZVRvbGVyYW5jZUZlYXR1cmVSZXN1bHQS",
            "GgoSZGlzdGFuY2VfZGV2aWF0aW9uGBEgASgBIrYFChRBbmdsZVRvbGVyYW5j",
            "ZVJlc3VsdBIaChJhbmdsZV90b2xlcmFuY2VfaWQYASABKAYSIgoadXBwZXJf",
            "dG9sZXJhbmNlX2luX3JhZGlhbnMYAiABKAESIgoabG93ZXJfdG9sZXJhbmNl",
            "X2luX3JhZGlhbnMYAyABKAESIAoYbm9taW5hbF92YWx1ZV9pbl9yYWRpYW5z",
            "GAQgASgBEiEKGW1lYXN1cmVkX3ZhbHVlX2luX3JhZGlhbnMYBSABKAESGQoR",
            "b3JpZ2luX2ZlYXR1cmVfaWQYBiABKAYSHQoVdG9sZXJhbmNlZF9mZWF0dXJl",
            "X2lkGAcgASgGEhcKD2lzX2luX3RvbGVyYW5jZRgIIAEoCBIiChphbmdsZV9k",
            "ZXZpYXRpb25faW5fcmFkaWFucxgJIAEoARJMCh9vcmlnaW5fYXNzb2NpYXRl",
            "ZF9mZWF0dXJlX3NoYXBlGAogASgLMiMuSGV4YWdvbi5GZWF0dXJlQ29tbXVu",
            "aWNhdGlvbi5TaGFwZRJQCiN0b2xlcmFuY2VkX2Fzc29jaWF0ZWRfZmVhdHVy",
            "ZV9zaGFwZRgLIAEoCzIjLkhleGFnb24uRmVhdHVyZUNvbW11bmljYXRpb24u",
            "U2hhcGUSQgoTdmlld19zdXJmYWNlX25vcm1hbBgMIAEoCzIlLkhleGFnb24u",
            "RmVhdHVyZUNvbW11bmljYXRpb24uVmVjdG9yMxJKChtvcmlnaW5fdmVjdG9y",
            "X2luX3ZpZXdfcGxhbmUYDiABKAsyJS5IZXhhZ29uLkZlYXR1cmVDb21tdW5p",
            "Y2F0aW9uLlZlY3RvcjMSTgofdG9sZXJhbmNlZF92ZWN0b3JfaW5fdmlld19w",
            "bGFuZRgPIAEoCzIlLkhleGFnb24uRmVhdHVyZUNvbW11bmljYXRpb24uVmVj",
            "dG9yMyL1BAoPUGx1c01pbnVzUmVzdWx0EjUKB3JlcXVlc3QYASABKAsyJC5I",
            "ZXhhZ29uLkdEVC5CYXNpY3MuUGx1c01pbnVzUmVxdWVzdBJPChpsb2NhdGlv",
            "bl90b2xlcmFuY2VfcmVzdWx0cxgCIAMoCzIrLkhleGFnb24uR0RULkJhc2lj",
            "cy5Mb2NhdGlvblRvbGVyYW5jZVJlc3VsdBJPChpkaXN0YW5jZV90b2xlcmFu",
            "Y2VfcmVzdWx0cxgDIAMoCzIrLkhleGFnb24uR0RULkJhc2ljcy5EaXN0YW5j",
            "ZVRvbGVyYW5jZVJlc3VsdBJJChdhbmdsZV90b2xlcmFuY2VfcmVzdWx0cxgJ",
            "IAMoCzIoLkhleGFnb24uR0RULkJhc2ljcy5BbmdsZVRvbGVyYW5jZVJlc3Vs",
            "dBI6CgplcnJvcl9jb2RlGAQgASgOMiYuSGV4YWdvbi5HRFQuQmFzaWNzLlBs",
            "dXNNaW51c0Vycm9yQ29kZRIUCgxlcnJvcl9zdHJpbmcYBSABKAkSFQoNZXJy",
            "b3JfZmVhdHVyZRgGIAEoBhIjChtlcnJvcl9sb2NhdGlvbl90b2xlcmFuY2Vf",
            "aWQYByABKAYSIwobZXJyb3JfZGlzdGFuY2VfdG9sZXJhbmNlX2lkGAggASgG",
            "EiAKGGVycm9yX2FuZ2xlX3RvbGVyYW5jZV9pZBgKIAEoBhI4CghtZXRhZGF0",
            "YRgLIAEoCzImLkhleGFnb24uRmVhdHVyZUNvbW11bmljYXRpb24uTWV0YWRh",
            "dGESLwoEbG9ncxgMIAMoCzIhLkhleGFnb24uRmVhdHVyZUNvbW11bmljYXRp",
            "b24uTG9nKioKCE1hdGhUeXBlEgsKB0RFRkFVTFQQABIRCg1MRUFTVF9TUVVB",
            "UkVTEAEqWQoaVG9sZXJhbmNlZEZlYXR1cmVHZW5lcmF0b3ISHQoZVG9sZXJh",
            "bmNlZEZlYXR1cmVGcm9tQVNNRRAAEhwKGFRvbGVyYW5jZWRGZWF0dXJlRnJv",
            "bUlTTxABKsoKChJQbHVzTWludXNFcnJvckNvZGUSCwoHTm9FcnJvchAAEiAK",
            "HEludGVybmFsRXJyb3JfU2VlRXJyb3JTdHJpbmcQARIUChBOdWxsRGF0YVBy",
            "b3ZpZGVyEAISHgoaRmVhdHVyZVdpdGhvdXROb21pbmFsU2hhcGUQAxIUChBJ",
            "bnZhbGlkRmVhdHVyZUlEEBUSGwoXRmVhdHVyZUlEc011c3ROb3RCZVplcm8Q",
            "TxIdChlUb2xlcmFuY2VJRHNNdXN0Tm90QmVaZXJvEFESGwoXTm9taW5hbFNo",
            "YXBlTmVlZHNDZW50ZXIQchIfChtOb21pbmFsU2hhcGVOZWVkc0F4aXNWZWN0",
            "b3IQcxIpCiVOb21pbmFsU2hhcGVOZWVkc1N0cmljdGx5UG9zaXRpdmVTaXpl",
            "EHQSKgomTm9taW5hbFNoYXBlTmVlZHNTdHJpY3RseVBvc2l0aXZlQW5nbGUQ",
            "dRImCiJOb21pbmFsU2hhcGVOZWVkc05vbm5lZ2F0aXZlTGVuZ3RoEHYSLQop",
            "Tm9taW5hbFNoYXBlQXhpc1ZlY3Rvck5lZWRzVG9CZU5vcm1hbGl6ZWQQdxIi",
            "Ch5Ob21pbmFsU2hhcGVOZWVkc1N1cmZhY2VOb3JtYWwQeBIZChVOb21pbmFs",
            "U2hhcGVOZWVkc1pIYXQQeRIwCixOb21pbmFsU2hhcGVTdXJmYWNlTm9ybWFs",
            "TmVlZHNUb0JlTm9ybWFsaXplZBB6EicKI05vbWluYWxTaGFwZVpIYXROZWVk",
            "c1RvQmVOb3JtYWxpemVkEHsSNgoyTm9taW5hbFNoYXBlU3VyZmFjZU5vcm1h",
            "bEFuZFpIYXROZWVkVG9CZU9ydGhvZ29uYWwQfBIsCihDeWxpbmRlck5lZWRz",
            "TW9yZURhdGFUaGFuT25lQ3Jvc3NTZWN0aW9uEH0SHQoZSW5zdWZmaWNpZW50",
            "U2l6ZVRvbGVyYW5jZRB+EkcKQk5vbWluYWxTaGFwZU5lZWRzQW5BbmdsZUZy",
            "b21BeGlzVG9TdXJmYWNlU3RyaWN0bHlMZXNzVGhhblBpT3ZlclR3bxCHARIp",
            "CiREaXN0YW5jZVRvbGVyYW5jZXNSZXF1aXJlVHdvRmVhdHVyZXMQkE4SKQok",
            "T3JpZ2luRmVhdHVyZUluZGV4TXVzdEJlWmVyb09uZU9yVHdvEJFOEjMKLkRp",
            "c3RhbmNlVG9sZXJhbmNlc1JlcXVpcmVVbmlxdWVOb21pbmFsRGlzdGFuY2UQ",
            "kk4SHwoaRmFpbGVkVG9HZW5lcmF0ZVpvbmVQb2ludHMQk04SMwouVG9sZXJh",
            "bmNlRGlyZWN0aW9uSW5jb21wYXRpYmxlV2l0aE5vbWluYWxTaGFwZRCUThIk",
            "Ch9Ub2xlcmFuY2VEaXJlY3Rpb25Ob3ROb3JtYWxpemVkEJVOEiQKH01hbGZv",
            "cm1lZFJlcXVlc3RUcmFuc2Zvcm1hdGlvbnMQlk4SIgodRmFpbGVkVG9HZW5l",
            "cmF0ZU9yaWdpbkZlYXR1cmUQl04SJwohQW5nbGVUb2xlcmFuY2VzUmVxdWly",
            "ZVR3b0ZlYXR1cmVzEKCcARI4CjJEYXRhUHJvdmlkZXJBbmdsZVRvbGVyYW5j",
            "ZVJlcXVlc3RGZWF0dXJlSURNaXNtYXRjaBChnAESMwotQW5nbGVUb2xlcmFu",
            "Y2VzVXNlT25seUFuSW5wdXRDb29yZGluYXRlU3lzdGVtEKKcARJACjpOYXR1",
            "cmFsM0RBbmdsZUNhbGN1bGF0aW9uUmVxdWlyZXNOb25QYXJhbGxlbEZlYXR1",
            "cmVWZWN0b3JzEKOcAWIGcHJvdG8z"));
      // FromGeneratedCode matches its arguments to the serialized descriptor by position, not by
      // name. The dependency array lists the imported file descriptors in the order the descriptor
      // declares its imports, here a single one. The enum array follows the file's enum
      // declaration order: MathType, then TolerancedFeatureGenerator, then PlusMinusErrorCode. The
      // null after it means the file declares no extensions. The message array follows message
      // declaration order, from LocationTolerance through PlusMinusResult, nine entries in all.
      // Reordering any of these entries would bind a CLR type to the wrong descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Garrolor.GDT.Basics.MathType), typeof(global::Garrolor.GDT.Basics.TolerancedFeatureGenerator), typeof(global::Garrolor.GDT.Basics.PlusMinusErrorCode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.LocationTolerance), global::Garrolor.GDT.Basics.LocationTolerance.Parser, new[]{ "LocationToleranceId", "FeatureId", "ToleranceZoneSurfaceNormalInReportCoordinates", "UpperTolerance", "LowerTolerance", "FeatureMathType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.DistanceTolerance), global::Garrolor.GDT.Basics.DistanceTolerance.Parser, new[]{ "DistanceToleranceId", "FeatureIds", "UpperTolerance", "LowerTolerance", "FeatureMathType", "OriginFeatureIndex", "DistanceDirectionInReportCoordinates" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.AngleTolerance), global::Garrolor.GDT.Basics.AngleTolerance.Parser, new[]{ "AngleToleranceId", "FeatureIds", "UpperToleranceInRadians", "LowerToleranceInRadians", "OriginFeatureId", "TolerancedFeatureId", "WorkplaneSurfaceNormalInReportCoordinates", "ViewSurfaceNormal" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.PlusMinusRequest), global::Garrolor.GDT.Basics.PlusMinusRequest.Parser, new[]{ "LocationTolerances", "DistanceTolerances", "AngleTolerances", "Features", "TransformationFromMeasuredToNominal", "TransformationFromReportCoordinatesToNominal", "TolerancedFeatureGenerator" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.LocationToleranceResult), global::Garrolor.GDT.Basics.LocationToleranceResult.Parser, new[]{ "LocationToleranceId", "FeatureId", "NominalPointInReportCoordinates", "ToleranceZoneSurfaceNormalInReportCoordinates", "UpperTolerance", "LowerTolerance", "NominalValue", "MeasuredValues", "MinMeasuredValue", "MaxMeasuredValue", "IsInTolerance", "TolerancedFeatureInMeasuredCoordinates", "TolerancedFeatureInReportCoordinates", "AssociatedFeatureShapeInMeasuredCoordinates", "LocationDeviation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult), global::Garrolor.GDT.Basics.DistanceToleranceFeatureResult.Parser, new[]{ "DistanceToleranceId", "OriginFeatureId", "MeasuredFeatureId", "UpperTolerance", "LowerTolerance", "NominalValue", "MeasuredValues", "MinMeasuredValue", "MaxMeasuredValue", "IsInTolerance", "TolerancedFeatureInMeasuredCoordinates", "AssociatedFeatureShapeInMeasuredCoordinates", "OriginFeatureShapeInMeasuredCoordinates", "TolerancedFeatureInReportCoordinates", "OriginFeatureShapeInReportCoordinates", "DistanceDirectionInReportCoordinates", "DistanceDeviation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.DistanceToleranceResult), global::Garrolor.GDT.Basics.DistanceToleranceResult.Parser, new[]{ "DistanceToleranceId", "UpperTolerance", "LowerTolerance", "NominalValue", "MeasuredValues", "MinMeasuredValue", "MaxMeasuredValue", "IsInTolerance", "FeatureResults", "DistanceDeviation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.AngleToleranceResult), global::Garrolor.GDT.Basics.AngleToleranceResult.Parser, new[]{ "AngleToleranceId", "UpperToleranceInRadians", "LowerToleranceInRadians", "NominalValueInRadians", "MeasuredValueInRadians", "OriginFeatureId", "TolerancedFeatureId", "IsInTolerance", "AngleDeviationInRadians", "OriginAssociatedFeatureShape", "TolerancedAssociatedFeatureShape", "ViewSurfaceNormal", "OriginVectorInViewPlane", "TolerancedVectorInViewPlane" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Garrolor.GDT.Basics.PlusMinusResult), global::Garrolor.GDT.Basics.PlusMinusResult.Parser, new[]{ "Request", "LocationToleranceResults", "DistanceToleranceResults", "AngleToleranceResults", "ErrorCode", "ErrorString", "ErrorFeature", "ErrorLocationToleranceId", "ErrorDistanceToleranceId", "ErrorAngleToleranceId", "Metadata", "Logs" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
