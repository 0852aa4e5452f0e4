/*
 * Declares a plain class with no state and only an empty constructor.
 */
using UnityEngine;

namespace Animal_Jalraren
{
    public class Animal_Jalraren
    {




        public Animal_Jalraren()
        {

        }
    }
}
