#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace UpdaterClientInterface.V1 {

  /// <summary>Holder for reflection information generated from Update.proto</summary>
  public static class UpdateV1Reflection {

    #region Descriptor
    /// <summary>File descriptor for Update.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the value set once by the static constructor, so every caller shares the same
      // descriptor instance.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never replaced afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain before the first use of Descriptor. If anything in it
    /// throws, the runtime rethrows a TypeInitializationException on that and every later access,
    /// and the class stays unusable.
    /// </summary>
    static UpdateV1Reflection() {
      // The base64 text is split into chunks and joined with string.Concat before decoding.
      // FromBase64String throws FormatException on malformed input, so changing any chunk by hand
      // breaks type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxVcGRhdGUucHJvdG8SF1VwZGF0ZXJDbGllbnRJbnRlcmZhY2UuVjEiNQoW",
            "SXNDaGFubmVsRXhpc3RlUmVxdWVzdBIbCgdDaGFubmVsGAEgASgJSABCCQoH",
            "X0NoYW5uZWwiRAoUSXNDaGFubmVsRXhpc3RlUmVwbHkSDAoEQ29kZRgBIAEo",
            "ERIcCgREYXRhGAIgASgLMgpFbXB0eUhKBAgBEAJSBU1lc3NhZ2UiBwoFRW1w",
            "dHkiGwoJUGluZ1JlcGx5Eg4KBk9uT2ZmZRgBIAEoCCImCg9Qcm9kdWN0UGxh",
            "dGZvcm0SEwoLUGxhdGZvcm1OYW1lGAEgASgJIsgBChRMYXN0VmVyc2lvblJl",
            "cXVlc3QSGwoHQ2hhbm5lbBgBIAEoCUgAQgkKB19DaGFubmVsEh8KCEZsYXZv",
            "cklkGAMgASgJSAFCDAoKX0ZsYXZvcklkEhcKCk9iamVjdFR5cGUYBCABKABI",
            "AkIQCg5fT2JqZWN0VHlwZUlkEhcKCk9iamVjdElkZRgFIAEoBkgDQhAKDl9P",
            "YmplY3RUeXBlSWRlIkAKDFByb2R1Y3RQcm90bxIeChZQcm9kdWN0TGFzdFZl",
            "cnNpb25OdW1iZXIYASABKAQSDwoHSXNGcmVlemUYAiABKAgiSQobTGFzdFZl",
            "cnNpb25Qcm9kdWN0cxIqCghQcm9kdWN0cxgBIAMoCzIYLlVwZGF0ZXJDbGll",
            "bnRJbnRlcmZhY2UuVjEi7gEKEExhc3RWZXJzaW9uUmVwbHkSDAoEQ29kZRgB",
            "IAEoERIcCgREYXRhGAIgASgLMgpFbXB0eUgAEj0KDVZlcnNpb25Qcm9kdWN0",
            "GAMgASgLMiQuVXBkYXRlckNsaWVudEludGVyZmFjZS5WMS5Qcm9kdWN0UHJv",
            "dG8SQAoIUHJvZHVjdExzGAQgASgLMikuVXBkYXRlckNsaWVudEludGVyZmFj",
            "ZS5WMS5MYXN0VmVyc2lvblByb2R1Y3RzQgkKB01lc3NhZ2VKBAgBEAIiKwop",
            "UHJvZHVjdHNJbmZvcm1hdGlvbnNEZXRhaWxzUmVxdWVzdEnaBwobUHJvZHVj",
            "dHNJbmZvcm1hdGlvbnNSZXF1ZXN0Ig0KC0RlcGVuZGFuY2VJRCIuCglEZXBl",
            "bmRhbmNlEgwKBENvZGUYASABKAkSDwoHVmVyc2lvbhgCIAEoCSIxCgxEZXBl",
            "bmRhbmNlcxIhCgxEZXBlbmRhbmNlSUQYASADKAsyCy5EZXBlbmRhbmNlIsoC",
            "ChNQcm9kdWN0SW5mb3JtYXRpb24SDAoESG9tZRgBIAEoCRIQCghQcm9kdWN0",
            "EgYKAklEEg4KBktleXBhZBgDIAEoCRIPCgdFZGl0aW9uGAQgASgJEg4KBlN5",
            "c3RlbRgFIAEoCRINCgVDb2RlMTgYBiABKAkSEQoJUHJvZHVjdElkGAcgASgJ",
            "EhMKC1Byb2R1Y3ROYW1lGAggASgJEhMKC0Rlc2NyaXB0aW9uGAkgASgJEhQK",
            "DExpY2VuY2VUeXBlR3VpGAogASgJEhYKDlNlcnZpY2VBY3RpdmF0aW9uGAsg",
            "ASgJEiwKC0RlcGVuZGVuY2llcxgMIAEoCzIXLkRlcGVuZGVuY2VzLkRlcGVu",
            "ZGVuY2UiYwoTUHJvZHVjdHNJbmZvcm1hdGlvbnMSRwoUUHJvZHVjdEluZm9y",
            "bWF0aW9ucxgBIAMoCzIpLlVwZGF0ZXJDbGllbnRJbnRlcmZhY2UuVjEuUHJv",
            "ZHVjdEluZm9ybWF0aW9uIm4KF1Byb2R1Y3RzSW5mb3JtYXRpb25zUmVwbHkS",
            "DAoEQ29kZRgBIAEoERIcCgREYXRhGAIgASgLMgpFbXB0eUgAEjMKEkFsbFBy",
            "b2R1Y3RzSW5mb3JtYXRpb24YAyABKAsyFy5Qcm9kdWN0c0luZm9ybWF0aW9u",
            "c0IJCgdNZXNzYWdlSgQIARACSgQIBBAFKlUKCkZpbGVUeXBlEhYKB1Byb2R1",
            "Y3QQABoJ2lIGUHJvZHVjdBIeCgtUaGlyZFBhcnR5EAEaDbpSClRoaXJkUGFy",
            "dHkqJwoIUGxhdGZvcm0SDAoGQW55Q1BVEAASCQoEeDg2EAESCQoEeDY0EAIq",
            "8wEKClJldHVybkNvZGUSEAoCT0sQABoI2iMFU3VjY2VzcxIfCglUb29NYW55",
            "VRDGBBoQ2iMNVG9vIG1hbnkgZmlsZXMSIwoQUGVyc2lzdGFuY2VFcnJvchDH",
            "BBoN2iMKRGF0YSBlcnJvchIVCghQYXJhbXNFchDKCBoH2iMERXJyb3ISHAoK",
            "TXVsdGlwbGVJZBDLCBoM2iMJTXVsdGlwbGVJZBIcCgtVbmtub3duRXJyb3IQ",
            "928DGgfaIwRFcnJvcirfBQoaVXBkYXRlckNsaWVudFByb2R1Y3RTZXJ2aWNl",
            "Em4KBkdldFBpbhIwLlVwZGF0ZXJDbGllbnRJbnRlcmZhY2UuVjEuUHJvZHVj",
            "dFBsYXRmb3JtGi0uVXBkYXRlckNsaWVudEludGVyZmFjZS5WMS5QaW5nUmVw",
            "bHkiCdpSBlVwZGF0ZRJ/CgpJc0NoYW5uZWwSOC5VcGRhdGVyQ2xpZW50SW50",
            "ZXJmYWNlLlYxLklzQ2hhbm5lbEV4aXN0ZVJlcXVlc3QaNi5VcGRhdGVyQ2xp",
            "ZW50SW50ZXJmYWNlLlYxLklzQ2hhbm5lbEV4aXN0ZVJlcGx5Im3aUgZVcGRh",
            "dGVSZQoEVGVzdBIfLk1lc3NhZ2VzLlByb2NlZHVyZS5QbGF0Zm9ybRoaLklk",
            "ZW50aWZpZXJzLlVua25vd25JZGVudGlmaWVyIhjaUgZVcGRhdGViEAVVcGRh",
            "dGUucHJvdG9iBnByb3RvMw=="));
      // The empty FileDescriptor array means Update.proto imports no other files. The
      // GeneratedClrTypeInfo tree lists the enum types first, then one entry per message in
      // declaration order. Each entry gives the CLR type, its static Parser, property names in
      // field order and any oneof names, such as Message on the reply types. The trailing nulls
      // mean no nested enums, extensions or nested types. Entries are matched by position to the
      // messages in the descriptor, so reordering or dropping one binds a descriptor to the wrong
      // type or fails at load.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::UpdaterClientInterface.V1.FileType), typeof(global::UpdaterClientInterface.V1.Platform), typeof(global::UpdaterClientInterface.V1.ReturnCode), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.IsChannelExisteRequest), global::UpdaterClientInterface.V1.IsChannelExisteRequest.Parser, new[]{ "Channel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.IsChannelExisteReply), global::UpdaterClientInterface.V1.IsChannelExisteReply.Parser, new[]{ "Code", "Data" }, new[]{ "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.Empty), global::UpdaterClientInterface.V1.Empty.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.PingReply), global::UpdaterClientInterface.V1.PingReply.Parser, new[]{ "OnOff" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductPlatform), global::UpdaterClientInterface.V1.ProductPlatform.Parser, new[]{ "PlatformName", global::RuntimeState.bd(-817706778) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.LastVersionRequest), global::UpdaterClientInterface.V1.LastVersionRequest.Parser, new[]{ "Channel", "FlavorId", "ObjectType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductProto), global::UpdaterClientInterface.V1.ProductProto.Parser, new[]{ "ProductLastVersionNumber", "IsFreeze", global::RuntimeState.bd(-817706840) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.LastVersionProducts), global::UpdaterClientInterface.V1.LastVersionProducts.Parser, new[]{ "Products" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.LastVersionReply), global::UpdaterClientInterface.V1.LastVersionReply.Parser, new[]{ "Code", "Data" }, new[]{ "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductsInformationsDetailsRequest), global::UpdaterClientInterface.V1.ProductsInformationsDetailsRequest.Parser, new[]{ global::RuntimeState.bd(-817706870), global::RuntimeState.bd(-817706857), global::RuntimeState.bd(-817706144) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductsInformationsCodeRequest), global::UpdaterClientInterface.V1.ProductsInformationsCodeRequest.Parser, new[]{ "Code18", global::RuntimeState.bd(-817706122) }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductsInformationsRequest), global::UpdaterClientInterface.V1.ProductsInformationsRequest.Parser, new[]{ "All", "Parameters" }, new[]{ "Parameters" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.Dependance), global::UpdaterClientInterface.V1.Dependance.Parser, new[]{ "Code" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.Dependances), global::UpdaterClientInterface.V1.Dependances.Parser, new[]{ "DependanceID" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductInformation), global::UpdaterClientInterface.V1.ProductInformation.Parser, new[]{ "Home", "ProductID", "Keypad", "Edition", "System", "Code18", "ProductId", "ProductName", "Description", "LicenceTypeGui", "ServiceActivation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductsInformations), global::UpdaterClientInterface.V1.ProductsInformations.Parser, new[]{ "ProductInformations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ProductsInformationsReply), global::UpdaterClientInterface.V1.ProductsInformationsReply.Parser, new[]{ "Code", "Data" }, new[]{ "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.GetProductURLRequest), global::UpdaterClientInterface.V1.GetProductURLRequest.Parser, new[]{ "TokenIdentify", "ProductId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.GetProductURLReply), global::UpdaterClientInterface.V1.GetProductURLReply.Parser, new[]{ "Code", "Data" }, new[]{ "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ChannelInfo), global::UpdaterClientInterface.V1.ChannelInfo.Parser, new[]{ "Channel", "ChannelNumber", "ChannelDescription", "ChannelCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.ChannelsInfo), global::UpdaterClientInterface.V1.ChannelsInfo.Parser, new[]{ "Channel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::UpdaterClientInterface.V1.AllChannelsReply), global::UpdaterClientInterface.V1.AllChannelsReply.Parser, new[]{ "Code", "Data" }, new[]{ "Message" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Enums
  /// <summary>
  /// Proto3 enum whose numbers are what goes on the wire as a varint. Zero is the proto3 default,
  /// so a field of this type that was never set reads back as Product.
  /// </summary>
  public enum FileType {
    /// <summary>
    /// OriginalName keeps the .proto spelling, which JSON formatting and parsing use instead of the
    /// C# member name.
    /// </summary>
    [pbr::OriginalName("Product")] Product = 0,
    [pbr::OriginalName("ThirdParty")] ThirdParty = 1,
  }

  /// <summary>
  /// The C# names are recased from the .proto names, for example AnyCpu for AnyCPU and X86 for x86.
  /// The OriginalName attributes keep the .proto spelling for text and JSON forms.
  /// </summary>
  public enum Platform {
    /// <summary>
    /// Value 0 is the default, so an absent platform field reads as AnyCpu.
    /// </summary>
    [pbr::OriginalName("AnyCPU")] AnyCpu = 0,
    [pbr::OriginalName("x86")] X86 = 1,
    /// <summary>
    /// Parsing the JSON string "x64" resolves through this attribute to X64, while the C# name
    /// alone would not match.
    /// </summary>
    [pbr::OriginalName("x64")] X64 = 2,
  }

  /// <summary>
  /// Numbers are sparse: 0 to 4, then 10, then 500. Proto3 enums are open, so a number with no
  /// member, such as 7, still parses. It is kept as a cast int, and ToString on it gives "7" rather
  /// than a name.
  /// </summary>
  public enum ReturnCode {
    /// <summary>
    /// As the zero value, Ok is what any field of this type holds when the sender never set it, so
    /// a missing value is indistinguishable from success on the wire.
    /// </summary>
    [pbr::OriginalName("OK")] Ok = 0,
    [pbr::OriginalName("FileNotFound")] FileNotFound = 1,
    [pbr::OriginalName("FileUsed")] FileUsed = 2,
    [pbr::OriginalName("PersistanceAccessError")] PersistanceAccessError = 3,
    [pbr::OriginalName("EditionNotFound")] EditionNotFound = 4,
    /// <summary>
    /// The jump to 10 leaves 5 to 9 without names. A wire value of 10 maps here, while 5 is kept
    /// only as an unnamed number.
    /// </summary>
    [pbr::OriginalName("ParamsError")] ParamsError = 10,
    /// <summary>
    /// The highest defined value. Since it is above 127, it takes two bytes as a varint on the
    /// wire, whereas 0 to 10 take one.
    /// </summary>
    [pbr::OriginalName("UnknownError")] UnknownError = 500,
  }

  #endregion
}

#endregion Designer generated code
