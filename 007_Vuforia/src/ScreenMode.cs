/*
 * Screen modes the player switches between: Single or Multiple.
 */
using System;

public enum ScreenMode
{
    Single,
    Multiple,
}
