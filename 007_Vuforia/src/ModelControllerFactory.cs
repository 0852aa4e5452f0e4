/*
 * Holds one shared model controller for each input type (handle, head, Virtual2D and pad) in
 * static fields. Init must run first to create them; it only constructs them and leaves each
 * controller's own Init to its caller. Deinit tears down just the controllers whose Init ran, then
 * clears all four slots.
 */
using HRKit.Player.Internal;

public class ModelControllerFactory
{
    private static IModelController handleModelController = null;
    private static IModelController headModelController = null;
    private static IModelController virtualModelController = null;
    private static IModelController padModelController = null;

    public ModelControllerFactory()
    {

    }

    /// <summary>
    /// 获取控制器
    /// </summary>
    /// <param name="controllerType"></param>
    /// <returns></returns>
    public static IModelController ModelController(PlayerControllerType controllerType)
    {
        // Returns null for any type without a case, and for every type before Init or after
        // Deinit.
        switch (controllerType)
        {
            case PlayerControllerType.Handle:
                return handleModelController;
            case PlayerControllerType.Head:
                return headModelController;
            case PlayerControllerType.Virtual2D:
                return virtualModelController;
            case PlayerControllerType.Pad:
                return padModelController;
        }

        return null;
    }

    public static void Init()
    {
        handleModelController = new HandleModelController();
        headModelController = new HeadModelController();
        virtualModelController = new VirtualModelController();
        padModelController = new PadModelController();
    }

    public static void Deinit()
    {
        // The hasInitial check skips controllers that were built but never initialised.
        if (handleModelController != null && handleModelController.hasInitial)
            handleModelController.Deinit();

        if (headModelController != null && headModelController.hasInitial)
            headModelController.Deinit();

        if (virtualModelController != null && virtualModelController.hasInitial)
            virtualModelController.Deinit();

        if (padModelController != null && padModelController.hasInitial)
            padModelController.Deinit();

        // Cleared after teardown so later lookups return null until Init builds fresh instances.
        handleModelController = null;
        headModelController = null;
        virtualModelController = null;
        padModelController = null;
    }
}
