/// <summary>
/// A movement controller that is never given a pug, for the animation test: it only announces
/// the states it is handed.
/// </summary>
public class PugMovementControllerStub : PugMovementController
{
}
