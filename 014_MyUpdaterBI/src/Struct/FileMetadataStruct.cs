/*
 * Immutable pair of byte counts set once by the constructor, which does not check BytesTelecharged
 * against TotalBytes.
 */
namespace MyUpdater.BI.Struct
{
    public struct FileMetadataStruct
    {
        public FileMetadataStruct(long totalBytes, long bytesTelecharged)
        {
            TotalBytes = totalBytes;
            BytesTelecharged = bytesTelecharged;
        }

        public readonly long TotalBytes { get; }
        public readonly long BytesTelecharged { get; }
    }
}
