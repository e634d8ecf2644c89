// The loading view's tasks, in the order its Lua wrapper registers them.
namespace Zero.TelnoLio.UI
{
    public enum GameLoadingTaskType
    {
        None,
        GameUpdate,
        ResDepFile,
        ShaderList,
        GameCritRes,
        GameInit,
        Login,
        ConnectToServer,
        ResPreloadForCreateRole,
        GameScene,
        GameScenePreload,
        ChangeRoles,
        DLCUpdate,
    }
}
