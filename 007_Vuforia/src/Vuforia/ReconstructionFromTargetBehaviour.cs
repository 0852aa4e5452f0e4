/*
 * Concrete subclass of ReconstructionFromTargetAbstractBehaviour that adds no members of its own.
 */
namespace Vuforia
{
    public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
    {
    }
}
