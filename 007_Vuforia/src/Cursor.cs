/*
 * Concrete BaseCursor with no additions, usable as a component since BaseCursor is abstract.
 */
using UnityEngine;
using HRKit;
public class Cursor : BaseCursor {
    
}
