/*
 * Immutable progress report carrying a step description, a position Index out of Total, and
 * optional byte counts. FileMetadata stays null unless the caller passes one, and no range check
 * ties Index to Total.
 */
using MyUpdater.BI.MyEnum;
using System;

namespace MyUpdater.BI.Struct
{
    public struct UpdaterProgressionCallbackStruct
    {
        public UpdaterProgressionCallbackStruct(string detailEtape,
                                                int index,
                                                int total,
                                                FileMetadataStruct? fileMetadata = null)
        {
            DetailEtape = detailEtape;
            Index = index;
            Total = total;
            FileMetadata = fileMetadata;
        }

        public readonly string DetailEtape { get; }
        public readonly int Index { get; }
        public readonly int Total { get; }
        public readonly FileMetadataStruct? FileMetadata { get; }
    }
}
