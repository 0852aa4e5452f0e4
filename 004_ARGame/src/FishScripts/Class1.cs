/*
 * Plain class in FishScripts with no members.
 */
using UnityEngine;

namespace FishScripts
{
    public class Class1
    {

    }
}
