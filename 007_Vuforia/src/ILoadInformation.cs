/// <summary>
/// Host app link that supplies load mode, media info, viewer index, parameter file path, light,
/// volume, temp path and network state, plus file calls by id.
/// </summary>
public interface ILoadInformation {
    string internal_GetLoadPlayerModeInformation();
    string internal_GetMediaInfo();
    int internal_GetSelectViewerIndex();
    string internal_GetViewerParametersFilePath();
    float internal_GetLight();
    float internal_GetVolume();

    string internal_TempPath();

    void internal_FileInformation(int fileId);
    void internal_FileUpdate(int fileId);

    bool internal_NetUseabled();
}
