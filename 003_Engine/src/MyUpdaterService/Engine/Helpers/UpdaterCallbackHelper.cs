/*
 * Relays installation progress to a gRPC server stream. Callback_Initialisation wraps the stream
 * in a CallBackWriter kept in one static field shared by every caller. ProgressionCallbackAsync
 * writes a progression message only while that field is set. Callback_Desinitialisation clears it,
 * so progress calls made after it do nothing.
 */
using TelbeZa.RPC;
using MyUpdater.BI.MyEnum;
using MyUpdaterManager.Interface.Enum;
using MyUpdaterManager.Interface.Helper;
using System;
using System.Threading.Tasks;

namespace MyUpdaterService.Engine.Helpers;

public static class UpdaterCallbackHelper
{
    private static CallBackWriter<CallbackResponse>? _callBackWriter;

    public static void Callback_Initialisation(Grpc.Core.IServerStreamWriter<CallbackResponse> callback)
    {
        // A second call replaces the earlier writer, so only the most recently registered stream
        // receives progress.
        _callBackWriter = new(callback);
    }

    public static void Callback_Desinitialisation()
    {
        // A progress call that already read the old writer into its local copy still finishes its
        // write.
        _callBackWriter = null;
    }

    internal static async Task ProgressionCallbackAsync(EnumEtapeInstallation etape, MyUpdater.BI.Struct.UpdaterProgressionCallbackStruct progression)
    {
        // Read once, so a desinitialisation on another thread cannot null it between the check and the write.
        var callBackWriter = _callBackWriter;
        if (callBackWriter is not null)
        {
            // The step is sent as its enum name, and both byte fields are 0 when the step has no
            // file metadata.
            await callBackWriter.WriteCallback(new CallbackResponse
            {
                ProgressionInstallation = new CallbackProgressionInstallationResponse()
                {
                    EnumEtapeInstallation = etape.ToString(),
                    DetailEtape = progression.DetailEtape,
                    Index = progression.Index,
                    Total = progression.Total,
                    TotalBytes = progression.FileMetadata is not null ? progression.FileMetadata.Value.TotalBytes : 0,
                    BytesTelecharged = progression.FileMetadata is not null ? progression.FileMetadata.Value.BytesTelecharged : 0
                }
            });
        }
    }
}
