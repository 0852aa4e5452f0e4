/// <summary>
/// Host app calls for escape, scene load progress and completion, Unity start, user id, local file
/// paths, light and volume.
/// </summary>
public interface ISceneController {
    void internal_Escape();

    void internal_LoadSceneProgress(float progress);

    void internal_LoadSceneComplete();

    void internal_UnityStart();

    string internal_GetUserID();

    string internal_GetLocalFilePath(int fileType);

    void internal_SetLight(float value);

    void internal_SetVolume(float value);
}
