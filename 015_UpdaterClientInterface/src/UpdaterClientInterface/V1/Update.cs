#region Designer generated code
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace UpdaterClientInterface.V1 {
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class ProductInformation : pb::IMessage<ProductInformation>
      , pb::IMessage
      , IEquatable<ProductInformation>
      , pb::IDeepCloneable<ProductInformation>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ProductInformation> _parser = new pb::MessageParser<ProductInformation>(() => new ProductInformation());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProductInformation> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::UpdaterClientInterface.V1.UpdateV1Reflection.Descriptor.MessageTypes[14]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProductInformation() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProductInformation(ProductInformation other) : this() {
      type_ = other.type_;
      name_ = other.name_;
      platform_ = other.platform_;
      extension_ = other.extension_;
      completeName_ = other.completeName_;
      version_ = other.version_;
      relativeAppFolder_ = other.relativeAppFolder_;
      executableFileName_ = other.executableFileName_;
      dependances_ = other.dependances_ != null ? other.dependances_.Clone() : null;
      hashContent_ = other.hashContent_;
      size_ = other.size_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProductInformation Clone() {
      return new ProductInformation(this);
    }

    public const int TypeFieldNumber = 1;
    private global::UpdaterClientInterface.V1.FileType type_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public global::UpdaterClientInterface.V1.FileType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    public const int NameFieldNumber = 2;
    private string name_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int PlatformFieldNumber = 3;
    private global::UpdaterClientInterface.V1.Platform platform_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public global::UpdaterClientInterface.V1.Platform Platform {
      get { return platform_; }
      set {
        platform_ = value;
      }
    }

    public const int ExtensionFieldNumber = 4;
    private string extension_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Extension {
      get { return extension_; }
      set {
        extension_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int CompleteNameFieldNumber = 5;
    private string completeName_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string CompleteName {
      get { return completeName_; }
      set {
        completeName_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int VersionFieldNumber = 6;
    private string version_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Version {
      get { return version_; }
      set {
        version_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int RelativeAppFolderFieldNumber = 7;
    private string relativeAppFolder_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string RelativeAppFolder {
      get { return relativeAppFolder_; }
      set {
        relativeAppFolder_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int ExecutableFileNameFieldNumber = 8;
    private string executableFileName_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string ExecutableFileName {
      get { return executableFileName_; }
      set {
        executableFileName_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int DependancesFieldNumber = 9;
    private global::UpdaterClientInterface.V1.Dependances dependances_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public global::UpdaterClientInterface.V1.Dependances Dependances {
      get { return dependances_; }
      set {
        dependances_ = value;
      }
    }

    public const int HashContentFieldNumber = 10;
    private string hashContent_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string HashContent {
      get { return hashContent_; }
      set {
        hashContent_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int SizeFieldNumber = 11;
    private long size_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public long Size {
      get { return size_; }
      set {
        size_ = value;
      }
    }

    #region Equals
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProductInformation);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(ProductInformation other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Type != other.Type) return false;
      if (Name != other.Name) return false;
      if (Platform != other.Platform) return false;
      if (Extension != other.Extension) return false;
      if (CompleteName != other.CompleteName) return false;
      if (Version != other.Version) return false;
      if (RelativeAppFolder != other.RelativeAppFolder) return false;
      if (ExecutableFileName != other.ExecutableFileName) return false;
      if (!object.Equals(Dependances, other.Dependances)) return false;
      if (HashContent != other.HashContent) return false;
      if (Size != other.Size) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }
    #endregion
    #region Hash
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Type != global::UpdaterClientInterface.V1.FileType.Folder) hash ^= Type.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Platform != global::UpdaterClientInterface.V1.Platform.Win86) hash ^= Platform.GetHashCode();
      if (Extension.Length != 0) hash ^= Extension.GetHashCode();
      if (CompleteName.Length != 0) hash ^= CompleteName.GetHashCode();
      if (Version.Length != 0) hash ^= Version.GetHashCode();
      if (RelativeAppFolder.Length != 0) hash ^= RelativeAppFolder.GetHashCode();
      if (ExecutableFileName.Length != 0) hash ^= ExecutableFileName.GetHashCode();
      if (dependances_ != null) hash ^= Dependances.GetHashCode();
      if (HashContent.Length != 0) hash ^= HashContent.GetHashCode();
      if (Size != 0L) hash ^= Size.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }
    #endregion
    #region ToString
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
    #endregion
    #region Output
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Type != global::UpdaterClientInterface.V1.FileType.Folder) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Type);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Platform != global::UpdaterClientInterface.V1.Platform.Win86) {
        output.WriteRawTag(24);
        output.WriteEnum((int) Platform);
      }
      if (Extension.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Extension);
      }
      if (CompleteName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(CompleteName);
      }
      if (Version.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Version);
      }
      if (RelativeAppFolder.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(RelativeAppFolder);
      }
      if (ExecutableFileName.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ExecutableFileName);
      }
      if (dependances_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(Dependances);
      }
      if (HashContent.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(HashContent);
      }
      if (Size != 0L) {
        output.WriteRawTag(88);
        output.WriteInt64(Size);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Type != global::UpdaterClientInterface.V1.FileType.Folder) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Platform != global::UpdaterClientInterface.V1.Platform.Win86) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Platform);
      }
      if (Extension.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Extension);
      }
      if (CompleteName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CompleteName);
      }
      if (Version.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Version);
      }
      if (RelativeAppFolder.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RelativeAppFolder);
      }
      if (ExecutableFileName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExecutableFileName);
      }
      if (dependances_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Dependances);
      }
      if (HashContent.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(HashContent);
      }
      if (Size != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Size);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    #endregion
    #region Merge
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(ProductInformation other) {
      if (other == null) {
        return;
      }
      if (other.Type != global::UpdaterClientInterface.V1.FileType.Folder) {
        Type = other.Type;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Platform != global::UpdaterClientInterface.V1.Platform.Win86) {
        Platform = other.Platform;
      }
      if (other.Extension.Length != 0) {
        Extension = other.Extension;
      }
      if (other.CompleteName.Length != 0) {
        CompleteName = other.CompleteName;
      }
      if (other.Version.Length != 0) {
        Version = other.Version;
      }
      if (other.RelativeAppFolder.Length != 0) {
        RelativeAppFolder = other.RelativeAppFolder;
      }
      if (other.ExecutableFileName.Length != 0) {
        ExecutableFileName = other.ExecutableFileName;
      }
      if (other.dependances_ != null) {
        if (dependances_ == null) {
          Dependances = new global::UpdaterClientInterface.V1.Dependances();
        }
        Dependances.MergeFrom(other.Dependances);
      }
      if (other.HashContent.Length != 0) {
        HashContent = other.HashContent;
      }
      if (other.Size != 0L) {
        Size = other.Size;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }
    #endregion
    #region MergeFrom(pb::CodedInputStream)
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Type = (global::UpdaterClientInterface.V1.FileType) input.ReadEnum();
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 24: {
            Platform = (global::UpdaterClientInterface.V1.Platform) input.ReadEnum();
            break;
          }
          case 34: {
            Extension = input.ReadString();
            break;
          }
          case 42: {
            CompleteName = input.ReadString();
            break;
          }
          case 50: {
            Version = input.ReadString();
            break;
          }
          case 58: {
            RelativeAppFolder = input.ReadString();
            break;
          }
          case 66: {
            ExecutableFileName = input.ReadString();
            break;
          }
          case 74: {
            if (dependances_ == null) {
              Dependances = new global::UpdaterClientInterface.V1.Dependances();
            }
            input.ReadMessage(Dependances);
            break;
          }
          case 82: {
            HashContent = input.ReadString();
            break;
          }
          case 88: {
            Size = input.ReadInt64();
            break;
          }
        }
      }
    }
    #endregion
  }

  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class ProductPlatform : pb::IMessage<ProductPlatform>
      , pb::IMessage
      , IEquatable<ProductPlatform>
      , pb::IDeepCloneable<ProductPlatform>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ProductPlatform> _parser = new pb::MessageParser<ProductPlatform>(() => new ProductPlatform());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProductPlatform> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::UpdaterClientInterface.V1.UpdateV1Reflection.Descriptor.MessageTypes[4]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProductPlatform() {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProductPlatform(ProductPlatform other) : this() {
      name_ = other.name_;
      platform_ = other.platform_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ProductPlatform Clone() {
      return new ProductPlatform(this);
    }

    public const int NameFieldNumber = 1;
    private string name_ = "";
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, RuntimeState.bd(-817702420));
      }
    }

    public const int PlatformFieldNumber = 2;
    private global::UpdaterClientInterface.V1.Platform platform_;
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public global::UpdaterClientInterface.V1.Platform Platform {
      get { return platform_; }
      set {
        platform_ = value;
      }
    }

    #region Equals
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProductPlatform);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(ProductPlatform other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Name != other.Name) return false;
      if (Platform != other.Platform) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }
    #endregion
    #region Hash
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Platform != global::UpdaterClientInterface.V1.Platform.Win86) hash ^= Platform.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }
    #endregion
    #region ToString
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
    #endregion
    #region Output
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Name.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Name);
      }
      if (Platform != global::UpdaterClientInterface.V1.Platform.Win86) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Platform);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Platform != global::UpdaterClientInterface.V1.Platform.Win86) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Platform);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    #endregion
    #region Merge
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(ProductPlatform other) {
      if (other == null) {
        return;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Platform != global::UpdaterClientInterface.V1.Platform.Win86) {
        Platform = other.Platform;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }
    #endregion
    #region MergeFrom(pb::CodedInputStream)
    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            Name = input.ReadString();
            break;
          }
          case 16: {
            Platform = (global::UpdaterClientInterface.V1.Platform) input.ReadEnum();
            break;
          }
        }
      }
    }
    #endregion
  }
}
#endregion Designer generated code
