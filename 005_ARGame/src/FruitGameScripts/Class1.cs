/*
 * Declares two empty types: a plain class and a MonoBehaviour component.
 */
namespace FruitGameScripts
{
    public class Class1
    {
    }

    public class Empty:UnityEngine.MonoBehaviour
    {
    }
}
